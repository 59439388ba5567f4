/*
 * Keeps EPForm pages keyed by integer page ID in an array that grows or shrinks by exactly one
 * element on each add or remove, so every lookup is a linear scan. clsPageBuffer pairs one ID with
 * one page. clsPageLoadBuffer appends a pair in SetPage, finds the first pair with a matching ID
 * in GetPage and ReplacePage, and rebuilds the array without that pair in RemovePage. The array
 * stays null until the first add and becomes null again when its last pair is removed.
 */
using System;

namespace CyvoLix
{
	/// <summary>
	/// Summary description for clsPageBuffer.
	/// </summary>
	public class clsPageBuffer
	{
		private int nPageID = 0;
		private EPForm page = null;
		public clsPageBuffer(int pID, EPForm p)
		{
			page = p;
			nPageID = pID;
		}

		public int PageID
		{
			get
			{
				return nPageID;
			}
		}
            
		public EPForm Page
		{
			get
			{
				return page;
			}
			set
			{
				page = value;
			}
		}

	}


	public class clsPageLoadBuffer
	{
		/// <summary>
		/// Null means no pages are held, and each method checks for that before scanning.
		/// </summary>
		private clsPageBuffer[] buffer = null;
		public clsPageLoadBuffer()
		{
		}
		/// <summary>
		/// Returns null both when no pair has the ID and when the matching pair holds a null page.
		/// </summary>
		public EPForm GetPage(int pageID)
		{
			EPForm objR = null;
			if(buffer != null)
			{
				for(int i=0; i<buffer.Length; i++)
				{
					if(buffer[i].PageID == pageID)
					{
						objR = buffer[i].Page;
						break;
					}
				}
			}
			return objR;
		}

		public bool SetPage(EPForm page, int pageID)
		{
			// Refuses a duplicate ID and returns false, also when the entry's page is null.
			bool bOK = true;
			for(int i=0; buffer != null && i<buffer.Length; i++)
				if(buffer[i].PageID == pageID)
					bOK = false;
			if(bOK)
			{
				int nMax = 0;
				if(buffer == null)
				{
					buffer = new clsPageBuffer[1];
				}
				else
				{
					// nMax becomes the old length, which is the index of the new last slot; for
					// example, 3 pairs grow to 4 and the new pair lands at index 3.
					nMax = buffer.Length;
					clsPageBuffer[] temp = new clsPageBuffer[nMax + 1];
					for(int i=0; i<nMax; i++)
					{
						temp[i] = buffer[i];
					}

					buffer = temp;
				}

				// For the first add nMax stays 0, the only slot of the one-element array.
				buffer[nMax] = new clsPageBuffer(pageID, page);
			}
			return bOK;
		}

		public bool ReplacePage(EPForm page, int pageID)
		{
			bool bOK = false;
			// Unlike GetPage and RemovePage, an empty buffer here is reported through
			// NotifyException before returning false.
			if(buffer == null )
			{
				clsAppGlobals.NotifyException(this, new Exception("Page buffer empty"));
				return bOK;
			}

			for(int i=0; i<buffer.Length; i++)
			{
				if(buffer[i].PageID == pageID)
				{
					buffer[i].Page = page;
					bOK = true;
					break;
				}
			}

			return bOK;

		}
		public bool RemovePage(int pageID)
		{
			bool bOK = false;
			if(buffer != null)
			{
				int nMax = buffer.Length;
				for(int i=0; i<nMax; i++)
				{
					if(buffer[i].PageID == pageID)
					{
						if(nMax <= 1)
						{
							// delete all
							buffer = null;
						}
						else
						{
							int k = 0;
							clsPageBuffer[] temp = new clsPageBuffer[nMax - 1];
							// k only advances for kept pairs, so removing index 1 of 3 copies
							// indexes 0 and 2 into slots 0 and 1.
							for(int j=0; j<nMax; j++)
							{
								if(j != i)
								{
									temp[k] = buffer[j];
									k++;
								}
							}

							buffer = temp;
						}
                        bOK = true;
						break;
					}
				}
			}
			return bOK;
		}
	}
}
