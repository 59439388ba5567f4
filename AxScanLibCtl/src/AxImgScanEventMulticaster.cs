/*
 * Turns the scanning control's event callbacks into .NET events on an AxImgScan. The control calls
 * the multicaster's interface methods, and each one wraps its data in event arguments and hands
 * them to the owner's matching Raise method, with the owner as sender.
 */
namespace AxScanLibCtl
{
using System;
using System.Windows.Forms;

using ScanLibCtl;


/// <summary>
/// Carries the page number from the control's PageDone callback to PageDone handlers.
/// </summary>
public class _DImgScanEvents_PageDoneEvent
{
	public int pageNumber;

	public _DImgScanEvents_PageDoneEvent(int pageNumber)
	{
		this.pageNumber = pageNumber;
	}
} // _DImgScanEvents_PageDoneEvent

public delegate void _DImgScanEvents_PageDoneEventHandler(object sender, _DImgScanEvents_PageDoneEvent e);


public class AxImgScanEventMulticaster : ScanLibCtl._DImgScanEvents
{
	
	private AxImgScan parent;

	public AxImgScanEventMulticaster(AxImgScan parent)
	{
		this.parent = parent;
	}


	public virtual void ScanUIDone()
	{
		EventArgs e = new EventArgs();
		parent.RaiseOnScanUIDone(parent, e);
					
	}
	
	

	public virtual void PageDone(int pageNumber)
	{
		_DImgScanEvents_PageDoneEvent e = new _DImgScanEvents_PageDoneEvent(pageNumber);
		parent.RaiseOnPageDone(parent, e);
					
	}
	
	

	public virtual void ScanDone()
	{
		EventArgs e = new EventArgs();
		parent.RaiseOnScanDone(parent, e);
					
	}
	
	

	public virtual void ScanStarted()
	{
		EventArgs e = new EventArgs();
		parent.RaiseOnScanStarted(parent, e);
					
	}
	
	
} // AxImgScanEventMulticaster

}
