/*
 * Turns each call the ImgEdit control makes on its event interface into an event of the parent
 * AxImgEdit. The control calls a sink method with raw values. The sink packs them into a new
 * argument object of the matching class below, or into a plain EventArgs for events that have no
 * argument class. It then passes that object, with the parent as sender, to the parent's Raise
 * method for that event. The sink keeps nothing between calls except the parent reference, so each
 * event stands alone. A null parent would make every sink method throw NullReferenceException when
 * the control fires.
 */
using System;

namespace AxImgeditLibCtl
{
    /// <summary>
    /// The event-argument classes and handler delegates of AxImgEdit's events, one public field per
    /// argument of the control's event. Events whose arguments no caller reads carry none here.
    /// </summary>
    public class _DImgEditEvents_ReadyStateChangeEvent
    {
        /// <summary>
        /// Has no fields, so a handler of ReadyStateChange learns only that the event fired. Each
        /// firing gets a new instance from the sink.
        /// </summary>
        public _DImgEditEvents_ReadyStateChangeEvent()
        {
        }
    }

    public delegate void _DImgEditEvents_ReadyStateChangeEventHandler(object sender, _DImgEditEvents_ReadyStateChangeEvent e);

    public class _DImgEditEvents_PasteClipEvent
    {
        public _DImgEditEvents_PasteClipEvent()
        {
        }
    }

    public delegate void _DImgEditEvents_PasteClipEventHandler(object sender, _DImgEditEvents_PasteClipEvent e);

    public class _DImgEditEvents_EditingTextAnnotationEvent
    {
        public _DImgEditEvents_EditingTextAnnotationEvent()
        {
        }
    }

    public delegate void _DImgEditEvents_EditingTextAnnotationEventHandler(object sender, _DImgEditEvents_EditingTextAnnotationEvent e);

    public class _DImgEditEvents_HyperlinkGoToDocEvent
    {
        public _DImgEditEvents_HyperlinkGoToDocEvent()
        {
        }
    }

    public delegate void _DImgEditEvents_HyperlinkGoToDocEventHandler(object sender, _DImgEditEvents_HyperlinkGoToDocEvent e);

    public class _DImgEditEvents_ErrorSavingUndoInformationEvent
    {
        public _DImgEditEvents_ErrorSavingUndoInformationEvent()
        {
        }
    }

    public delegate void _DImgEditEvents_ErrorSavingUndoInformationEventHandler(object sender, _DImgEditEvents_ErrorSavingUndoInformationEvent e);

    public class _DImgEditEvents_HyperlinkGoToPageEvent
    {
        public _DImgEditEvents_HyperlinkGoToPageEvent()
        {
        }
    }

    public delegate void _DImgEditEvents_HyperlinkGoToPageEventHandler(object sender, _DImgEditEvents_HyperlinkGoToPageEvent e);

    public class _DImgEditEvents_CheckContinuePrintingEvent
    {
        /// <summary>
        /// Count handed over as the control's pagesPrinted argument, copied without change.
        /// </summary>
        public int pagesPrinted;

        /// <summary>
        /// The control's currentPage value, passed through as given; the sink does not check it
        /// against pagesPrinted.
        /// </summary>
        public int currentPage;

        /// <summary>
        /// The arguments are stored in the order the control passes them, so pagesPrinted comes
        /// before currentPage.
        /// </summary>
        public _DImgEditEvents_CheckContinuePrintingEvent(int pagesPrinted, int currentPage)
        {
            this.pagesPrinted = pagesPrinted;
            this.currentPage = currentPage;
        }
    }

    public delegate void _DImgEditEvents_CheckContinuePrintingEventHandler(object sender, _DImgEditEvents_CheckContinuePrintingEvent e);

    public class _DImgEditEvents_MarkMoveEvent
    {
        public _DImgEditEvents_MarkMoveEvent()
        {
        }
    }

    public delegate void _DImgEditEvents_MarkMoveEventHandler(object sender, _DImgEditEvents_MarkMoveEvent e);

    public class _DImgEditEvents_LoadEvent
    {
        public _DImgEditEvents_LoadEvent()
        {
        }
    }

    public delegate void _DImgEditEvents_LoadEventHandler(object sender, _DImgEditEvents_LoadEvent e);

    public class _DImgEditEvents_MarkSelectEvent
    {
        public _DImgEditEvents_MarkSelectEvent()
        {
        }
    }

    public delegate void _DImgEditEvents_MarkSelectEventHandler(object sender, _DImgEditEvents_MarkSelectEvent e);

    public class _DImgEditEvents_ToolPaletteHiddenEvent
    {
        public _DImgEditEvents_ToolPaletteHiddenEvent()
        {
        }
    }

    public delegate void _DImgEditEvents_ToolPaletteHiddenEventHandler(object sender, _DImgEditEvents_ToolPaletteHiddenEvent e);

    public class _DImgEditEvents_ToolTipEvent
    {
        public _DImgEditEvents_ToolTipEvent()
        {
        }
    }

    public delegate void _DImgEditEvents_ToolTipEventHandler(object sender, _DImgEditEvents_ToolTipEvent e);

    public class _DImgEditEvents_SelectionRectDrawnEvent
    {
        /// <summary>
        /// Fields of a selection rectangle, given as origin plus size rather than two corners. A
        /// handler that needs the right or bottom edge adds: left 5 and width 100 give a right edge
        /// at 105.
        /// </summary>
        public int left;

        public int top;

        public int width;

        public int height;

        /// <summary>
        /// The order of the arguments must match SelectionRectDrawn in the sink, which forwards
        /// left, top, width and height in that order.
        /// </summary>
        public _DImgEditEvents_SelectionRectDrawnEvent(int left, int top, int width, int height)
        {
            this.left = left;
            this.top = top;
            this.width = width;
            this.height = height;
        }
    }

    public delegate void _DImgEditEvents_SelectionRectDrawnEventHandler(object sender, _DImgEditEvents_SelectionRectDrawnEvent e);

    public class _DImgEditEvents_ToolSelectedEvent
    {
        public _DImgEditEvents_ToolSelectedEvent()
        {
        }
    }

    public delegate void _DImgEditEvents_ToolSelectedEventHandler(object sender, _DImgEditEvents_ToolSelectedEvent e);

    public class _DImgEditEvents_MarkEndEvent
    {
        public _DImgEditEvents_MarkEndEvent()
        {
        }
    }

    public delegate void _DImgEditEvents_MarkEndEventHandler(object sender, _DImgEditEvents_MarkEndEvent e);

    public class _DImgEditEvents_ErrorEvent
    {
        /// <summary>
        /// Error details from the control. The number is a short and the scode an int, each kept
        /// exactly as received, with no lookup or translation.
        /// </summary>
        public short number;

        public string description;

        public int scode;

        public string source;

        /// <summary>
        /// The description and source strings are stored as given, and may be null if the control
        /// passes null.
        /// </summary>
        public _DImgEditEvents_ErrorEvent(short number, string description, int scode, string source)
        {
            this.number = number;
            this.description = description;
            this.scode = scode;
            this.source = source;
        }
    }

    public delegate void _DImgEditEvents_ErrorEventHandler(object sender, _DImgEditEvents_ErrorEvent e);

    public class _DImgEditEvents_MouseUpEvent
    {
        /// <summary>
        /// Mouse state as the control reports it. The button and shift fields are shorts, passed
        /// without decoding into flags or enums.
        /// </summary>
        public short button;

        public short shift;

        public int x;

        public int y;

        /// <summary>
        /// Example: a release reported as MouseUp(1, 0, 10, 20) gives a button of 1, a shift of 0,
        /// an x of 10 and a y of 20.
        /// </summary>
        public _DImgEditEvents_MouseUpEvent(short button, short shift, int x, int y)
        {
            this.button = button;
            this.shift = shift;
            this.x = x;
            this.y = y;
        }
    }

    public delegate void _DImgEditEvents_MouseUpEventHandler(object sender, _DImgEditEvents_MouseUpEvent e);

    public class _DImgEditEvents_MouseMoveEvent
    {
        public short button;

        public short shift;

        public int x;

        public int y;

        public _DImgEditEvents_MouseMoveEvent(short button, short shift, int x, int y)
        {
            this.button = button;
            this.shift = shift;
            this.x = x;
            this.y = y;
        }
    }

    public delegate void _DImgEditEvents_MouseMoveEventHandler(object sender, _DImgEditEvents_MouseMoveEvent e);

    public class _DImgEditEvents_MouseDownEvent
    {
        public short button;

        public short shift;

        public int x;

        public int y;

        public _DImgEditEvents_MouseDownEvent(short button, short shift, int x, int y)
        {
            this.button = button;
            this.shift = shift;
            this.x = x;
            this.y = y;
        }
    }

    public delegate void _DImgEditEvents_MouseDownEventHandler(object sender, _DImgEditEvents_MouseDownEvent e);

    public class _DImgEditEvents_KeyPressEvent
    {
        public _DImgEditEvents_KeyPressEvent()
        {
        }
    }

    public delegate void _DImgEditEvents_KeyPressEventHandler(object sender, _DImgEditEvents_KeyPressEvent e);

    public class _DImgEditEvents_KeyUpEvent
    {
        /// <summary>
        /// The key code and shift state as shorts from the control; the sink does not map them to a
        /// Keys value.
        /// </summary>
        public short keyCode;

        public short shift;

        public _DImgEditEvents_KeyUpEvent(short keyCode, short shift)
        {
            this.keyCode = keyCode;
            this.shift = shift;
        }
    }

    public delegate void _DImgEditEvents_KeyUpEventHandler(object sender, _DImgEditEvents_KeyUpEvent e);

    public class _DImgEditEvents_KeyDownEvent
    {
        public short keyCode;

        public short shift;

        public _DImgEditEvents_KeyDownEvent(short keyCode, short shift)
        {
            this.keyCode = keyCode;
            this.shift = shift;
        }
    }

    public delegate void _DImgEditEvents_KeyDownEventHandler(object sender, _DImgEditEvents_KeyDownEvent e);

    /// <summary>
    /// The control's event sink: each event of _DImgEditEvents becomes the matching event of the
    /// parent AxImgEdit, with the parent as sender.
    /// </summary>
    public class AxImgEditEventMulticaster : ImgeditLibCtl._DImgEditEvents
    {
        /// <summary>
        /// The AxImgEdit that receives every forwarded event. It is set once in the constructor and
        /// also serves as the sender of each raised event.
        /// </summary>
        private AxImgEdit parent;

        /// <summary>
        /// Must be given the owning AxImgEdit before the control starts calling the sink; otherwise
        /// every event method fails on the null parent.
        /// </summary>
        public AxImgEditEventMulticaster(AxImgEdit parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// Each sink method has the same three steps: build a new argument object, call the
        /// parent's matching Raise method, and return. Nothing is cached or reused between firings.
        /// </summary>
        public virtual void ReadyStateChange()
        {
            _DImgEditEvents_ReadyStateChangeEvent e = new _DImgEditEvents_ReadyStateChangeEvent();
            this.parent.RaiseOnReadyStateChange(this.parent, e);
        }

        public virtual void PasteClip()
        {
            _DImgEditEvents_PasteClipEvent e = new _DImgEditEvents_PasteClipEvent();
            this.parent.RaiseOnPasteClip(this.parent, e);
        }

        public virtual void EditingTextAnnotation()
        {
            _DImgEditEvents_EditingTextAnnotationEvent e = new _DImgEditEvents_EditingTextAnnotationEvent();
            this.parent.RaiseOnEditingTextAnnotation(this.parent, e);
        }

        public virtual void HyperlinkGoToDoc()
        {
            _DImgEditEvents_HyperlinkGoToDocEvent e = new _DImgEditEvents_HyperlinkGoToDocEvent();
            this.parent.RaiseOnHyperlinkGoToDoc(this.parent, e);
        }

        public virtual void ErrorSavingUndoInformation()
        {
            _DImgEditEvents_ErrorSavingUndoInformationEvent e = new _DImgEditEvents_ErrorSavingUndoInformationEvent();
            this.parent.RaiseOnErrorSavingUndoInformation(this.parent, e);
        }

        public virtual void HyperlinkGoToPage()
        {
            _DImgEditEvents_HyperlinkGoToPageEvent e = new _DImgEditEvents_HyperlinkGoToPageEvent();
            this.parent.RaiseOnHyperlinkGoToPage(this.parent, e);
        }

        /// <summary>
        /// The two counts are forwarded unchanged. Any decision about whether printing continues is
        /// left to the parent's Raise method and its handlers.
        /// </summary>
        public virtual void CheckContinuePrinting(int pagesPrinted, int currentPage)
        {
            _DImgEditEvents_CheckContinuePrintingEvent e = new _DImgEditEvents_CheckContinuePrintingEvent(pagesPrinted, currentPage);
            this.parent.RaiseOnCheckContinuePrinting(this.parent, e);
        }

        /// <summary>
        /// Events with no argument class get a plain EventArgs. The same holds for PasteCompleted,
        /// Scroll, Close, DblClick and Click.
        /// </summary>
        public virtual void PagePropertiesClose()
        {
            EventArgs e = new EventArgs();
            this.parent.RaiseOnPagePropertiesClose(this.parent, e);
        }

        public virtual void MarkMove()
        {
            _DImgEditEvents_MarkMoveEvent e = new _DImgEditEvents_MarkMoveEvent();
            this.parent.RaiseOnMarkMove(this.parent, e);
        }

        public virtual void Load()
        {
            _DImgEditEvents_LoadEvent e = new _DImgEditEvents_LoadEvent();
            this.parent.RaiseOnLoad(this.parent, e);
        }

        public virtual void PasteCompleted()
        {
            EventArgs e = new EventArgs();
            this.parent.RaiseOnPasteCompleted(this.parent, e);
        }

        public virtual void MarkSelect()
        {
            _DImgEditEvents_MarkSelectEvent e = new _DImgEditEvents_MarkSelectEvent();
            this.parent.RaiseOnMarkSelect(this.parent, e);
        }

        public virtual void Scroll()
        {
            EventArgs e = new EventArgs();
            this.parent.RaiseOnScroll(this.parent, e);
        }

        public virtual void ToolPaletteHidden()
        {
            _DImgEditEvents_ToolPaletteHiddenEvent e = new _DImgEditEvents_ToolPaletteHiddenEvent();
            this.parent.RaiseOnToolPaletteHidden(this.parent, e);
        }

        public virtual void ToolTip()
        {
            _DImgEditEvents_ToolTipEvent e = new _DImgEditEvents_ToolTipEvent();
            this.parent.RaiseOnToolTip(this.parent, e);
        }

        /// <summary>
        /// The rectangle values go straight into the argument object; a zero or negative width is
        /// forwarded as it is.
        /// </summary>
        public virtual void SelectionRectDrawn(int left, int top, int width, int height)
        {
            _DImgEditEvents_SelectionRectDrawnEvent e = new _DImgEditEvents_SelectionRectDrawnEvent(left, top, width, height);
            this.parent.RaiseOnSelectionRectDrawn(this.parent, e);
        }

        public virtual void ToolSelected()
        {
            _DImgEditEvents_ToolSelectedEvent e = new _DImgEditEvents_ToolSelectedEvent();
            this.parent.RaiseOnToolSelected(this.parent, e);
        }

        public virtual void MarkEnd()
        {
            _DImgEditEvents_MarkEndEvent e = new _DImgEditEvents_MarkEndEvent();
            this.parent.RaiseOnMarkEnd(this.parent, e);
        }

        public virtual void Close()
        {
            EventArgs e = new EventArgs();
            this.parent.RaiseOnClose(this.parent, e);
        }

        /// <summary>
        /// All four error values are copied into one argument object and raised on the parent in a
        /// single call.
        /// </summary>
        public virtual void Error(short number, string description, int scode, string source)
        {
            _DImgEditEvents_ErrorEvent e = new _DImgEditEvents_ErrorEvent(number, description, scode, source);
            this.parent.RaiseOnError(this.parent, e);
        }

        public virtual void DblClick()
        {
            EventArgs e = new EventArgs();
            this.parent.RaiseOnDblClick(this.parent, e);
        }

        /// <summary>
        /// Click and the mouse and key events go to Raise methods whose names end in Event, such as
        /// RaiseOnClickEvent, and not RaiseOnClick. A new event added here must follow the parent's
        /// naming.
        /// </summary>
        public virtual void Click()
        {
            EventArgs e = new EventArgs();
            this.parent.RaiseOnClickEvent(this.parent, e);
        }

        public virtual void MouseUp(short button, short shift, int x, int y)
        {
            _DImgEditEvents_MouseUpEvent e = new _DImgEditEvents_MouseUpEvent(button, shift, x, y);
            this.parent.RaiseOnMouseUpEvent(this.parent, e);
        }

        public virtual void MouseMove(short button, short shift, int x, int y)
        {
            _DImgEditEvents_MouseMoveEvent e = new _DImgEditEvents_MouseMoveEvent(button, shift, x, y);
            this.parent.RaiseOnMouseMoveEvent(this.parent, e);
        }

        /// <summary>
        /// Example: MouseDown(2, 1, 40, 7) builds an argument object with those four values and
        /// calls parent.RaiseOnMouseDownEvent(parent, e).
        /// </summary>
        public virtual void MouseDown(short button, short shift, int x, int y)
        {
            _DImgEditEvents_MouseDownEvent e = new _DImgEditEvents_MouseDownEvent(button, shift, x, y);
            this.parent.RaiseOnMouseDownEvent(this.parent, e);
        }

        /// <summary>
        /// KeyPress takes no parameters, so its argument object carries no key. Handlers that need
        /// the key must use KeyDown or KeyUp.
        /// </summary>
        public virtual void KeyPress()
        {
            _DImgEditEvents_KeyPressEvent e = new _DImgEditEvents_KeyPressEvent();
            this.parent.RaiseOnKeyPressEvent(this.parent, e);
        }

        public virtual void KeyUp(short keyCode, short shift)
        {
            _DImgEditEvents_KeyUpEvent e = new _DImgEditEvents_KeyUpEvent(keyCode, shift);
            this.parent.RaiseOnKeyUpEvent(this.parent, e);
        }

        /// <summary>
        /// KeyUp and KeyDown build separate argument classes even though both hold the same two
        /// fields, so each keeps its own handler type.
        /// </summary>
        public virtual void KeyDown(short keyCode, short shift)
        {
            _DImgEditEvents_KeyDownEvent e = new _DImgEditEvents_KeyDownEvent(keyCode, shift);
            this.parent.RaiseOnKeyDownEvent(this.parent, e);
        }
    }
}
