/*
 * Walks the user through choosing which properties, public fields, events and methods of a
 * reflected type to expose, with up to three selection dialogs in that order, and returns the
 * picks through out parameters. Chosen properties come back in pifs0, events in eifs0 and methods
 * in mifs0, while pifs, fifs, eifs and mifs carry the raw reflection arrays. When selectedPME is
 * given and still refers to the same type, its earlier picks pre-check the dialog items, and each
 * new pick is written back to it. Nested loops let a dialog result other than OK or Cancel reopen
 * an earlier step.
 */
using System;
using System.Windows.Forms;
using System.Reflection;



namespace AXWrapperSupport
{
	public partial class WrapperUtil
	{
		/// <summary>
		/// Returns Cancel as soon as a later dialog is cancelled, and OK once the method step
		/// completes. Any non-OK result from the property dialog is passed straight back. The
		/// counts report the lengths of the selected arrays, except nPropCount, which also includes
		/// the reserved leading slots.
		/// </summary>
		public static DialogResult ChooseAttributes(Form caller, Type tp, bool bIsControl, out int nBaseProp, out int ID_EventData, out PropertyInfo[] pifs0, out int nPropCount, out PropertyInfo[] pifs, out FieldInfo[] fifs, out int nFieldCount, out EventInfo[] eifs0, out EventInfo[] eifs, out int nEventCount, out int nMethodCount, out MethodInfo[] mifs0, out MethodInfo[] mifs, PME selectedPME)
		{
			DialogResult res ;
            // Unlike the other selection arrays, fifs0 is local, so field picks survive only in
            // selectedPME.fifs, with their count in nFieldCount.
            FieldInfo[] fifs0 = null;
            eifs0 = null;
            mifs0 = null;
            pifs0 = null;
            mifs = null;
            eifs = null;
            nEventCount = 0;
            nMethodCount = 0;
            // A cached selection applies only to the type it was made for. On a type change every
            // cached array is cleared and tp is recorded, so nothing from another type is
            // pre-checked; otherwise the cached arrays seed the selections.
            if (selectedPME != null)
            {
                if (selectedPME.tp != tp)
                {
                    selectedPME.eifs = null;
                    selectedPME.fifs = null;
                    selectedPME.mifs = null;
                    selectedPME.pifs = null;
                    selectedPME.tp = tp;
                }
                else
                {
                    eifs0 = selectedPME.eifs;
                    mifs0 = selectedPME.mifs;
                    pifs0 = selectedPME.pifs;
                    fifs0 = selectedPME.fifs;
                }
            }

		
			// nBaseProp is the number of leading property slots reserved ahead of user-chosen
			// properties. ID_EventData is the last of them, which the loops below never fill, so
			// it stays null. Controls reserve seven standard properties plus that slot; other
			// types reserve Name plus that slot.
			if (bIsControl)
			{
				nBaseProp = 8;
				ID_EventData = 7;
			}
			else
			{
				nBaseProp = 2;
				ID_EventData = 1;
			}

            bool bPublicField;
            // The outer loop reruns the property step when a later dialog steps back and the type
            // has a property or field choice to offer; otherwise its body runs once.
            do
            {
                PropertyInfo[] base_pifs = null;

                pifs = tp.GetProperties();
                nPropCount = 0;
                if (pifs != null)
                {
                    if (bIsControl)
                    {
                        // Known layout properties go to fixed slots 0 to 6, and a property the
                        // type lacks leaves its slot null. Every other readable property of a
                        // supported type is appended by copying into an array one longer. With
                        // three such properties, temp grows 8, 9, 10, 11 and nPropCount ends at
                        // 11.
                        PropertyInfo[] temp = new PropertyInfo[nBaseProp];
                        for (int n = 0; n < pifs.Length; n++)
                        {
                            if (pifs[n].Name == "Name")
                            {
                                temp[0] = pifs[n];
                            }
                            else if (pifs[n].Name == "Left")
                            {
                                temp[1] = pifs[n];
                            }
                            else if (pifs[n].Name == "Top")
                            {
                                temp[2] = pifs[n];
                            }
                            else if (pifs[n].Name == "Width")
                            {
                                temp[3] = pifs[n];
                            }
                            else if (pifs[n].Name == "Height")
                            {
                                temp[4] = pifs[n];
                            }
                            else if (pifs[n].Name == "Visible")
                            {
                                temp[5] = pifs[n];
                            }
                            else if (pifs[n].Name == "Enabled")
                            {
                                temp[6] = pifs[n];
                            }
                            else if (pifs[n].CanRead && !IsUnsupportedType(pifs[n].PropertyType))
                            {
                                nPropCount = temp.Length;
                                PropertyInfo[] temp2 = new PropertyInfo[nPropCount + 1];
                                for (int m = 0; m < nPropCount; m++)
                                {
                                    temp2[m] = temp[m];
                                }
                                temp = temp2;
                                temp[nPropCount] = pifs[n];
                            }

                        }
                        nPropCount = temp.Length;
                        base_pifs = temp;

                    }
                    else
                    {
                        // Same scheme with one fixed slot: Name goes to slot 0 and slot 1 stays
                        // empty, so appended properties start at index 2.
                        PropertyInfo[] temp = new PropertyInfo[nBaseProp];
                        for (int n = 0; n < pifs.Length; n++)
                        {
                            if (pifs[n].Name == "Name")
                            {
                                temp[0] = pifs[n];
                            }
                            else if (pifs[n].CanRead && !IsUnsupportedType(pifs[n].PropertyType))
                            {
                                nPropCount = temp.Length;
                                PropertyInfo[] temp2 = new PropertyInfo[nPropCount + 1];
                                for (int m = 0; m < nPropCount; m++)
                                {
                                    temp2[m] = temp[m];
                                    
                                }
                                temp = temp2;
                                temp[nPropCount] = pifs[n];
                            }

                        }
                        nPropCount = temp.Length;
                        base_pifs = temp;
                    }
                }
                // fifs

                bPublicField = false;

                fifs = tp.GetFields();
                nFieldCount = 0;
                if (fifs != null)
                {
                    // Only whether any public field exists matters here; the fields themselves are
                    // listed in the dialog below.
                    for (int n = 0; n < fifs.Length; n++)
                    {
                        if (fifs[n].IsPublic)
                        {
                            bPublicField = true;
                            break;
                        }
                    }
                }

                // The property dialog is shown only when there is something beyond the reserved
                // slots to choose. Otherwise nPropCount stays nBaseProp, nFieldCount stays 0 and
                // any cached pifs0 is left as it was.
                if ((nPropCount > nBaseProp) || (bPublicField))
                {
                    // select properties and fields
                    dlgSelItems dlgProps = new dlgSelItems();
                    dlgProps.SetTitle("Select Properties to be exposed");

                    // Only appended properties are offered, starting at nBaseProp. Each is
                    // pre-checked when the same PropertyInfo appears in the earlier selection,
                    // compared by reference.
                    for (int n = nBaseProp; n < nPropCount; n++)
                    {
                        if (pifs0 != null)
                        {
                            bool bFound = false;
                            for (int m = 0; m < pifs0.Length; m++)
                            {
                                if (pifs0[m] == base_pifs[n])
                                {
                                    bFound = true;
                                    break;
                                }
                            }
                            dlgProps.SetItem(new PropertyMember(base_pifs[n], null), bFound);
                        }
                        else
                            dlgProps.SetItem(new PropertyMember(base_pifs[n], null));
                    }

                    // Public fields are offered in the same dialog as FieldMember items, with the
                    // same pre-check against fifs0.
                    if (fifs != null)
                    {
                        for (int n = 0; n < fifs.Length; n++)
                        {
                            if (fifs[n].IsPublic)
                            {
                                if (fifs0 != null)
                                {
                                    bool bFound = false;
                                    for (int m = 0; m < fifs0.Length; m++)
                                    {
                                        if (fifs0[m] == fifs[n])
                                        {
                                            bFound = true;
                                            break;
                                        }
                                    }
                                    dlgProps.SetItem(new FieldMember(fifs[n], null), bFound);
                                }
                                else
                                    dlgProps.SetItem(new FieldMember(fifs[n], null));
                            }
                        }
                    }

                    // Any non-OK result here, Cancel included, ends the whole method with that
                    // result.
                    res = dlgProps.ShowDialog(caller);
                    if (res != DialogResult.OK)
                        return res;

                    // objRet mixes property and field picks in one array, so the two loops below
                    // sort them by member type.
                    int nSelProp = dlgProps.objRet.Length;

                    int dlgResCntProps = dlgProps.GetCount(typeof(PropertyMember));
                    nFieldCount = dlgProps.GetCount(typeof(FieldMember));
                    {
                        FieldInfo[] fifs2;

                        // Example: a control with two properties and one field picked yields pifs2
                        // of length 10, with slots 0 to 7 copied from base_pifs and the two picks
                        // at 8 and 9 in dialog order, plus fifs2 of length 1.
                        PropertyInfo[] pifs2 = new PropertyInfo[nBaseProp + dlgResCntProps];

                        for (int n = 0; n < nBaseProp; n++)
                        {
                            pifs2[n] = base_pifs[n];	// include standard properties
                        }
                        int ndc = 0;
                        for (int n = 0; n < nSelProp; n++)
                        {
                            if (dlgProps.objRet[n].GetType().Equals(typeof(PropertyMember)))
                            {
                                pifs2[ndc + nBaseProp] = (PropertyInfo)dlgProps.objRet[n].GetInfoType();
                                ndc++;
                            }
                        }
                        pifs0 = pifs2;
                        if (selectedPME != null) selectedPME.pifs = pifs0;
                        // nPropCount now counts the reserved slots plus the picks, and the outer
                        // loop condition rechecks it later.
                        nPropCount = pifs2.Length;

                        // When no field is picked, the cached field selection is cleared rather
                        // than kept.
                        if (nFieldCount > 0)
                        {
                            fifs2 = new FieldInfo[nFieldCount];

                            ndc = 0;
                            for (int n = 0; n < nSelProp; n++)
                            {
                                if (dlgProps.objRet[n].GetType().Equals(typeof(FieldMember)))
                                {
                                    fifs2[ndc] = (FieldInfo)dlgProps.objRet[n].GetInfoType();
                                    ndc++;
                                }
                            }
                            fifs0 = fifs2;
                            if (selectedPME != null) selectedPME.fifs = fifs0;
                        }
                        else
                        {
                            fifs0 = null;
                            if (selectedPME != null) selectedPME.fifs = null;
                        }
                    }

                }

                // eifs keeps all events for the caller, while tempinfo holds only those not
                // declared by AxHost itself.
                eifs = tp.GetEvents();

                // filter out events that are defined by System.Windows.Forms.AxHost (i.e. useless)
                EventInfo[] tempinfo = null;
                if (eifs != null)
                {
                    // Two passes: the first counts the kept events so tempinfo can be allocated at
                    // its exact size, and the second copies them in order. If every event is
                    // declared by AxHost, tempinfo stays null and the events dialog is skipped.
                    int ndc = 0;
                    for (int n = 0; n < eifs.Length; n++)
                    {
                        if (eifs[n].DeclaringType.Equals(typeof(System.Windows.Forms.AxHost)))
                            continue;

                        ndc++;
                    }
                    if (ndc > 0)
                    {
                        tempinfo = new EventInfo[ndc];

                        ndc = 0;
                        for (int n = 0; n < eifs.Length; n++)
                        {
                            if (eifs[n].DeclaringType.Equals(typeof(System.Windows.Forms.AxHost)))
                                continue;

                            tempinfo[ndc] = eifs[n];
                            ndc++;
                        }
                    }
                }

                // The inner loop reopens the events dialog when the methods dialog steps back;
                // with no events to offer, it ends after one pass.
                do
                {

                    //
                    // events
                    //
                    if (tempinfo != null)
                    {
                        // show dialog box with events
                        dlgSelItems dlgEvents = new dlgSelItems();
                        dlgEvents.SetTitle("Select Events to be exposed");
                        for (int n = 0; n < tempinfo.Length; n++)
                        {
                            if (eifs0 != null)
                            {
                                bool bFound = false;
                                for (int m = 0; m < eifs0.Length; m++)
                                {
                                    if (eifs0[m] == tempinfo[n])
                                    {
                                        bFound = true;
                                        break;
                                    }
                                }
                                dlgEvents.SetItem(new EventMember(tempinfo[n]), bFound);
                            }
                            else
                                dlgEvents.SetItem(new EventMember(tempinfo[n]));
                        }
                        // Cancel aborts. Another non-OK result breaks out to the outer loop, which
                        // redoes the property step when that step had a choice to offer; otherwise
                        // the result is returned.
                        res = dlgEvents.ShowDialog(caller);
                        if (res == DialogResult.Cancel)
                            return res;

                        if (res != DialogResult.OK)
                        {
                            if (nPropCount > nBaseProp || bPublicField)
                                break;
                            return res;
                        }
                        int nRes = dlgEvents.objRet.Length;

                        // eifs0 is replaced by exactly the checked events, so an empty pick gives
                        // a zero-length array, not null.
                        eifs0 = new EventInfo[nRes];
                        for (int n = 0; n < nRes; n++)
                        {
                            eifs0[n] = (EventInfo)dlgEvents.objRet[n].GetInfoType();
                        }
                        if (selectedPME != null) selectedPME.eifs = eifs0;
                    }

                    // When the events dialog was skipped, eifs0 still holds the cached selection,
                    // if any, and nEventCount reports its length.
                    nEventCount = 0;
                    if (eifs0 != null)
                        nEventCount = eifs0.Length;

                    //
                    // methods
                    //

                    nMethodCount = 0;
                    MethodInfo[] tempminfo = null;

                    // mifs keeps every public method for the caller; tempminfo collects only those
                    // that IsMethod accepts for tp.
                    mifs = tp.GetMethods();

                    if (mifs != null)
                    {
                        MethodInfo[] tmpa = null;

                        // tmpa grows by one per match, and nMethodCount doubles as the write
                        // index. The first match creates a one-slot array and is stored at 0; the
                        // second is copied into a two-slot array and stored at 1, and so on.
                        for (int n = 0; n < mifs.Length; n++)
                        {
                            if (IsMethod(mifs[n], tp))
                            {
                                if (tmpa == null)
                                {
                                    nMethodCount = 0;
                                    tmpa = new MethodInfo[1];
                                }
                                else
                                {
                                    nMethodCount = tmpa.Length;
                                    MethodInfo[] temp2 = new MethodInfo[nMethodCount + 1];
                                    for (int m = 0; m < nMethodCount; m++)
                                    {
                                        temp2[m] = tmpa[m];
                                    }
                                    tmpa = temp2;
                                }
                                tmpa[nMethodCount] = mifs[n];
                            }
                        }
                        tempminfo = tmpa;

                        if (tempminfo != null)
                            nMethodCount = tempminfo.Length;
                    }

                    // With no candidate methods, the dialog is skipped and both the local and
                    // cached method selections are cleared.
                    if (nMethodCount > 0)
                    {
                        // show dialog box with methods
                        dlgSelItems dlgMethods = new dlgSelItems();
                        dlgMethods.SetTitle("Select Methods to be exposed");

                        for (int n = 0; n < nMethodCount; n++)
                        {
                            if (mifs0 != null)
                            {
                                bool bFound = false;
                                for (int m = 0; m < mifs0.Length; m++)
                                {
                                    if (mifs0[m] == tempminfo[n])
                                    {
                                        bFound = true;
                                        break;
                                    }
                                }
                                dlgMethods.SetItem(new MethodMember(tempminfo[n]), bFound);
                            }
                            else
                                dlgMethods.SetItem(new MethodMember(tempminfo[n]));
                        }
                        // Cancel aborts. Another non-OK result continues to the loop test, which
                        // reopens the events dialog if there were events. Otherwise the outer loop
                        // decides whether to redo the property step or fall through and return
                        // that result.
                        res = dlgMethods.ShowDialog(caller);
                        if (res == DialogResult.Cancel)
                            return res;
                        if (res != DialogResult.OK)
                            continue;

                        int nRes = dlgMethods.objRet.Length;

                        mifs0 = new MethodInfo[nRes];
                        for (int n = 0; n < nRes; n++)
                        {
                            mifs0[n] = (MethodInfo)dlgMethods.objRet[n].GetInfoType();
                        }
                        // nMethodCount now reports the picked methods rather than the candidates.
                        nMethodCount = mifs0.Length;
                        if (selectedPME != null) selectedPME.mifs = mifs0;
                    }
                    else
                    {
                        mifs0 = null;
                        if (selectedPME != null) selectedPME.mifs = null;
                    }

                    // Reaching here means every dialog shown was accepted, so OK is returned and
                    // both loops end.
                    return DialogResult.OK;
                }
                while (tempinfo != null);
            }
            while ((nPropCount > nBaseProp) || (bPublicField));

			// Reached only when the methods dialog steps back with no earlier dialog to reopen, so
			// res holds that non-OK result.
			return res;
		}
	}
}
