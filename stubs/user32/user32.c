/* Stand-in for the Windows user32.dll calls of the Word performers (EPWord10.Word10, ZalbeVia.Word11
   and its frmDocOwner) and of the Word stand-in (stubs/Word): a plain window manager that keeps a table
   of the windows made through it, with their class, title, parent, position, size and window procedure.
   The Word stand-in makes its windows here (CreateWindowEx, SetWindowText, SetWindowLong with
   GWL_WNDPROC, DestroyWindow); the performers find them by title (EnumWindows, GetWindowText,
   GetClassName, FindWindow), test them (IsWindow), embed and size them (SetParent, SetWindowPos,
   GetWindowRect) and close them (PostMessage with WM_CLOSE). A window handle names a table slot; a
   parent may be any handle, such as a Windows Forms control's. There is no message queue: a message
   posted to a window goes straight to its window procedure, and WM_CLOSE to a window without one
   destroys it, as DefWindowProc does. Positions are kept relative to the parent (no screen). Windows of
   one thread at a time (the UI thread).
   The on-screen keyboard performer (EPOSK) embeds the keyboard's window, which the OSKUtil
   stand-in makes here, in its host form the same way and has it repainted (InvalidateRect: nothing is
   drawn). WindowFromPoint, for the Mover (EPMover), asks the X server the Windows Forms windows
   are on, whose window IDs are Mono's handles of the controls; the table's windows are not there.
   The Execute performer (EPExecute) finds the main window of the program it launched by its title
   (FindWindow) and works on it: ShowWindow hides, shows, minimizes, maximizes and restores it (kept, as
   Windows keeps them, in the WS_VISIBLE, WS_MINIMIZE and WS_MAXIMIZE bits of its style);
   GetWindowLong/SetWindowLong read and write its style (GWL_STYLE: the minimize and maximize boxes) and
   extended style; SetWindowPos with HWND_TOPMOST or HWND_NOTOPMOST sets or clears WS_EX_TOPMOST and,
   like BringWindowToTop, puts it on top of the Z order; SWP_SHOWWINDOW/SWP_HIDEWINDOW show or hide it.
   DLLGetWindowState stands for InstallLib.dll's function of that name (EPExecute.dll.config maps it
   here): the window's state in ShowWindow terms. A window made with WS_VISIBLE is shown. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <X11/Xlib.h>

#define MAXWND 256
#define HWND_BASE 0x7F000000
#define WM_CLOSE 0x0010
#define GWL_WNDPROC (-4)
#define GWL_STYLE (-16)
#define GWL_EXSTYLE (-20)
#define SWP_NOSIZE 0x0001
#define SWP_NOMOVE 0x0002
#define SWP_NOZORDER 0x0004
#define SWP_SHOWWINDOW 0x0040
#define SWP_HIDEWINDOW 0x0080
#define HWND_TOP 0
#define HWND_TOPMOST (-1)
#define HWND_NOTOPMOST (-2)
#define WS_VISIBLE 0x10000000
#define WS_MINIMIZE 0x20000000
#define WS_MAXIMIZE 0x01000000
#define WS_EX_TOPMOST 0x00000008
#define SW_HIDE 0
#define SW_SHOWNORMAL 1
#define SW_SHOWMINIMIZED 2
#define SW_SHOWMAXIMIZED 3
#define SW_SHOWNOACTIVATE 4
#define SW_MINIMIZE 6
#define SW_SHOWMINNOACTIVE 7
#define SW_RESTORE 9
#define SW_SHOWDEFAULT 10
#define SW_FORCEMINIMIZE 11

typedef intptr_t (*WNDPROC)(intptr_t hwnd, int msg, intptr_t wParam, intptr_t lParam);
typedef int (*WNDENUMPROC)(int hwnd, int lParam);

typedef struct
{
	int used;
	char cls[256];
	char title[1024];
	intptr_t parent;
	int x, y, cx, cy;
	WNDPROC proc;
	int style, exStyle;
	unsigned z;
} WND;

typedef struct
{
	int left, top, right, bottom;
} RECT;

static WND wnds[MAXWND];
static unsigned ztop;

static WND *find(intptr_t h)
{
	intptr_t i = h - HWND_BASE;
	if (i < 0 || i >= MAXWND || !wnds[i].used)
		return NULL;
	return &wnds[i];
}

static void copy(char *dst, const char *src, size_t size)
{
	strncpy(dst, src ? src : "", size - 1);
	dst[size - 1] = 0;
}

intptr_t CreateWindowEx(int exStyle, const char *cls, const char *title, int style, int x, int y, int cx, int cy,
	intptr_t parent, intptr_t menu, intptr_t instance, intptr_t param)
{
	int i;
	for (i = 0; i < MAXWND; i++)
		if (!wnds[i].used)
		{
			memset(&wnds[i], 0, sizeof(WND));
			wnds[i].used = 1;
			copy(wnds[i].cls, cls, sizeof(wnds[i].cls));
			copy(wnds[i].title, title, sizeof(wnds[i].title));
			wnds[i].parent = parent;
			wnds[i].x = x;
			wnds[i].y = y;
			wnds[i].cx = cx;
			wnds[i].cy = cy;
			wnds[i].style = style;
			wnds[i].exStyle = exStyle;
			wnds[i].z = ++ztop;
			return HWND_BASE + i;
		}
	return 0;
}

/* Removes the window and the windows it holds. */
int DestroyWindow(intptr_t h)
{
	int i;
	WND *w = find(h);
	if (!w)
		return 0;
	w->used = 0;
	for (i = 0; i < MAXWND; i++)
		if (wnds[i].used && wnds[i].parent == h)
			DestroyWindow(HWND_BASE + i);
	return 1;
}

int IsWindow(intptr_t h)
{
	return find(h) != NULL;
}

int SetWindowText(intptr_t h, const char *s)
{
	WND *w = find(h);
	if (!w)
		return 0;
	copy(w->title, s, sizeof(w->title));
	return 1;
}

int GetWindowText(int h, char *s, int n)
{
	WND *w = find(h);
	if (!s || n <= 0)
		return 0;
	copy(s, w ? w->title : "", (size_t)n);
	return (int)strlen(s);
}

int GetClassName(int h, char *s, int n)
{
	WND *w = find(h);
	if (!s || n <= 0)
		return 0;
	copy(s, w ? w->cls : "", (size_t)n);
	return (int)strlen(s);
}

/* GWL_WNDPROC is the window procedure that posted messages go to. A style is a 32-bit value. */
intptr_t SetWindowLong(intptr_t h, int index, intptr_t value)
{
	WND *w = find(h);
	intptr_t old;
	if (!w)
		return 0;
	if (index == GWL_STYLE || index == GWL_EXSTYLE)
	{
		int *p = index == GWL_STYLE ? &w->style : &w->exStyle;
		old = *p;
		*p = (int)value;
		return old;
	}
	if (index != GWL_WNDPROC)
		return 0;
	old = (intptr_t)w->proc;
	w->proc = (WNDPROC)value;
	return old;
}

intptr_t GetWindowLong(intptr_t h, int index)
{
	WND *w = find(h);
	if (!w)
		return 0;
	if (index == GWL_STYLE)
		return w->style;
	if (index == GWL_EXSTYLE)
		return w->exStyle;
	return index == GWL_WNDPROC ? (intptr_t)w->proc : 0;
}

int BringWindowToTop(intptr_t h)
{
	WND *w = find(h);
	if (!w)
		return 0;
	w->z = ++ztop;
	return 1;
}

/* Returns whether the window was visible before. */
int ShowWindow(intptr_t h, int cmd)
{
	WND *w = find(h);
	int was;
	if (!w)
		return 0;
	was = (w->style & WS_VISIBLE) != 0;
	switch (cmd)
	{
	case SW_HIDE:
		w->style &= ~WS_VISIBLE;
		break;
	case SW_SHOWNORMAL:
	case SW_SHOWNOACTIVATE:
	case SW_RESTORE:
	case SW_SHOWDEFAULT:
		w->style = (w->style & ~(WS_MINIMIZE | WS_MAXIMIZE)) | WS_VISIBLE;
		break;
	case SW_SHOWMINIMIZED:
	case SW_MINIMIZE:
	case SW_SHOWMINNOACTIVE:
	case SW_FORCEMINIMIZE:
		w->style = (w->style & ~WS_MAXIMIZE) | WS_MINIMIZE | WS_VISIBLE;
		break;
	case SW_SHOWMAXIMIZED:
		w->style = (w->style & ~WS_MINIMIZE) | WS_MAXIMIZE | WS_VISIBLE;
		break;
	default: /* SW_SHOW, SW_SHOWNA: shown as it is */
		w->style |= WS_VISIBLE;
	}
	return was;
}

/* InstallLib's DLLGetWindowState: SW_HIDE, SW_SHOWMINIMIZED, SW_SHOWMAXIMIZED or SW_SHOWNORMAL. */
int DLLGetWindowState(intptr_t h)
{
	WND *w = find(h);
	if (!w || !(w->style & WS_VISIBLE))
		return SW_HIDE;
	if (w->style & WS_MINIMIZE)
		return SW_SHOWMINIMIZED;
	return (w->style & WS_MAXIMIZE) ? SW_SHOWMAXIMIZED : SW_SHOWNORMAL;
}

/* The top-level windows (those without a parent), oldest first, until the callback returns 0. */
int EnumWindows(WNDENUMPROC cb, int lParam)
{
	int i;
	for (i = 0; i < MAXWND; i++)
		if (wnds[i].used && wnds[i].parent == 0)
			if (!cb(HWND_BASE + i, lParam))
				break;
	return 1;
}

intptr_t FindWindow(const char *cls, const char *title)
{
	int i;
	for (i = 0; i < MAXWND; i++)
		if (wnds[i].used && wnds[i].parent == 0
			&& (!cls || !strcmp(cls, wnds[i].cls)) && (!title || !strcmp(title, wnds[i].title)))
			return HWND_BASE + i;
	return 0;
}

/* Returns the former parent. */
int SetParent(intptr_t h, intptr_t parent)
{
	WND *w = find(h);
	intptr_t old;
	if (!w)
		return 0;
	old = w->parent;
	w->parent = parent;
	return (int)old;
}

int SetWindowPos(intptr_t h, intptr_t after, int x, int y, int cx, int cy, int flags)
{
	WND *w = find(h);
	if (!w)
		return 0;
	if (!(flags & SWP_NOMOVE))
	{
		w->x = x;
		w->y = y;
	}
	if (!(flags & SWP_NOSIZE))
	{
		w->cx = cx;
		w->cy = cy;
	}
	if (!(flags & SWP_NOZORDER))
	{
		if (after == HWND_TOPMOST)
			w->exStyle |= WS_EX_TOPMOST;
		else if (after == HWND_NOTOPMOST)
			w->exStyle &= ~WS_EX_TOPMOST;
		if (after == HWND_TOP || after == HWND_TOPMOST)
			w->z = ++ztop;
	}
	if (flags & SWP_SHOWWINDOW)
		w->style |= WS_VISIBLE;
	if (flags & SWP_HIDEWINDOW)
		w->style &= ~WS_VISIBLE;
	return 1;
}

int GetWindowRect(intptr_t h, RECT *rc)
{
	WND *w = find(h);
	if (!w || !rc)
		return 0;
	rc->left = w->x;
	rc->top = w->y;
	rc->right = w->x + w->cx;
	rc->bottom = w->y + w->cy;
	return 1;
}

intptr_t PostMessage(intptr_t h, int msg, int wParam, int lParam)
{
	WND *w = find(h);
	if (!w)
		return 0;
	if (w->proc)
		w->proc(h, msg, wParam, lParam);
	else if (msg == WM_CLOSE)
		DestroyWindow(h);
	return 1;
}

/* The window has nothing drawn, so there is nothing to repaint. */
int InvalidateRect(intptr_t h, intptr_t rect, int erase)
{
	return find(h) != NULL;
}

typedef struct
{
	int x, y;
} POINT;

/* The window at a point of the screen: the deepest window holding it (a control, else its form),
   the root window (the desktop) where no window is; 0 without a display. */
intptr_t WindowFromPoint(POINT pt)
{
	static Display *dpy;
	Window root, w, child;
	int x, y;

	if (!dpy && !(dpy = XOpenDisplay(NULL)))
		return 0;
	root = w = DefaultRootWindow(dpy);
	while (XTranslateCoordinates(dpy, root, w, pt.x, pt.y, &x, &y, &child) && child != None)
		w = child;
	return (intptr_t)w;
}
