/*
 * Keeps a weekly screen saver schedule as a 7 by 48 grid of page IDs, where 0 means no page is set
 * for that slot. ShowScreenSaverPage reads a cell, falls back to the default page, and opens that
 * page through clsAppGlobals. It opens the page only when it differs from the page held in
 * nCurPageID. The grid is saved and loaded with BinaryFormatter, one integer per cell. GetFromMem
 * uses a binder that accepts only this class.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using CyvoLix;

namespace BrinoZa
{	
	[Serializable]
	public class KioskScreenSaver : ISerializable, System.ICloneable
	{
		protected int defaultPage = 0;
		protected int waitTime = 8;
		protected int[][] pages = null;
		protected int nCurPageID = 0;
		public KioskScreenSaver()
		{
		}
       
		/// <summary>
		/// nWeekDay must be 0 to 6 and nHour 0 to 47, because this method indexes the grid without
		/// the bounds check used by SetPageID. For example, with a cell of 0, defaultPage 5 and
		/// nCurPageID 5, no page is opened.
		/// </summary>
		public void ShowScreenSaverPage(int nWeekDay, int nHour){
			if (clsAppGlobals.GetPageByID!=null) {
				allocateArray();
				int nNextPageID = pages[nWeekDay][nHour];
				if (nNextPageID==0)
					nNextPageID = defaultPage;
				if (nNextPageID!=0 && nCurPageID!=nNextPageID) {
					//go to next page
					nCurPageID = nNextPageID;
					clsAppGlobals.ShowNonModule(clsAppGlobals.GetPageByID(nCurPageID));
				}
			}
		}
		public int WaitTime {
			get {
				return waitTime;
			}
			set {
				waitTime = value;
			}
		}
		public int DefaultPageID {
			get {
				return defaultPage;
			}
			set {
				defaultPage = value;
			}
		}

		/// <summary>
		/// The grid is built only while it is null, so every accessor can call this first. A
		/// schedule that was never filled reads as all zeros.
		/// </summary>
		public void allocateArray() {
			if (pages==null) {
				pages = new int[7][];
      
				for (int i = 0; i < 7; i++) 
				{
					pages[i] = new int[48];
					for (int j=0; j<48; j++) {
						pages[i][j] = 0;
					}
				}
			}
		}

		/// <summary>
		/// Writes 2 plus 336 integers, where day 3, slot 17 goes under the key "i3j17". The
		/// deserializing constructor reads the same keys, so the two must stay in step.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context){
			info.AddValue("def", defaultPage);
			info.AddValue("wt", waitTime);
			allocateArray();
			for (int i=0; i<7; i++)
				for (int j=0; j<48; j++) {
					info.AddValue("i"+i.ToString()+"j"+j.ToString(),pages[i][j]);
				}
		}
		protected KioskScreenSaver(SerializationInfo info, StreamingContext context){
			defaultPage = info.GetInt32("def");
			waitTime = info.GetInt32("wt");
			allocateArray();
			for (int i=0; i<7; i++)
				for (int j=0; j<48; j++) {
					pages[i][j] = info.GetInt32("i"+i.ToString()+"j"+j.ToString());
				}
		}

		/// <summary>
		/// Indexes outside the grid are ignored without any error.
		/// </summary>
		public void SetPageID(int i, int j, int PageID) {
			allocateArray();
			if (i>=0 && i<7 && j>=0 && j<48)
				pages[i][j] = PageID;
		}

		/// <summary>
		/// Indexes outside the grid return 0, the same value as an empty slot.
		/// </summary>
		public int GetPageID(int i, int j) {
			allocateArray();
			if (i>=0 && i<7 && j>=0 && j<48)
				return pages[i][j];
			return 0;
		}


		public byte[] CopyToMem() {
			IFormatter formatter = new BinaryFormatter();
			MemoryStream stream = new MemoryStream();		
			formatter.Serialize(stream, this);
			byte[] rets = stream.ToArray();
			stream.Close();
			return rets;
		}

		/// <summary>
		/// Null input returns null. Bad bytes, or a type the binder rejects, are reported and
		/// replaced by an empty schedule.
		/// </summary>
		public static KioskScreenSaver GetFromMem(byte[] bs) {
			if (bs==null) return null;
			MemoryStream stream = new MemoryStream(bs);
			IFormatter formatter = new BinaryFormatter();
			formatter.Binder = new ScheduleBinder();
			KioskScreenSaver rets = null;
			try {
				rets = (KioskScreenSaver)formatter.Deserialize(stream);
			} 
			catch (System.Exception exc) {
				clsAppGlobals.NotifyException(null, exc);
				rets = new KioskScreenSaver();
				rets.allocateArray();
			}
			stream.Close();
			return rets;
		}

		private sealed class ScheduleBinder : SerializationBinder
		{
			/// <summary>
			/// The binder compares only the full type name and ignores the assembly name. Its
			/// exception is caught in GetFromMem.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName) {
				if (typeName == typeof(KioskScreenSaver).FullName)
					return typeof(KioskScreenSaver);
				throw new SerializationException("Unexpected type in screen saver data.");
			}
		}

		/// <summary>
		/// The clone gets new arrays filled cell by cell, and its nCurPageID starts at 0. If this
		/// schedule has no grid yet, the clone has none either.
		/// </summary>
		public object Clone()
		{
			KioskScreenSaver rets = new KioskScreenSaver();
			if (pages!=null) {
				rets.allocateArray();
				for (int i = 0; i < 7; i++) 
					for (int j=0; j<48; j++) {
						rets.SetPageID(i, j, pages[i][j]);
					}
			} 
			rets.DefaultPageID = defaultPage;
			rets.WaitTime = waitTime;
			return rets;
		}

		public override string ToString() {
			return "Screen saver schedule";
		}

		/// <summary>
		/// After this call, the next ShowScreenSaverPage opens its page even if it is the same as
		/// before.
		/// </summary>
		public void Reset() {
			nCurPageID = 0;
		}

	}
}
