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
   The on-screen keyboard performer (026_EPOSK) embeds the keyboard's window, which the OSKUtil
   stand-in makes here, in its host form the same way and has it repainted (InvalidateRect: nothing is
   drawn). WindowFromPoint, for the Mover (027_EPMover), asks the X server the Windows Forms windows
   are on, whose window IDs are Mono's handles of the controls; the table's windows are not there. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <X11/Xlib.h>

#define MAXWND 256
#define HWND_BASE 0x7F000000
#define WM_CLOSE 0x0010
#define GWL_WNDPROC (-4)
#define SWP_NOSIZE 0x0001
#define SWP_NOMOVE 0x0002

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
} WND;

typedef struct
{
	int left, top, right, bottom;
} RECT;

static WND wnds[MAXWND];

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

/* Only GWL_WNDPROC is kept: the window procedure that posted messages go to. */
intptr_t SetWindowLong(intptr_t h, int index, intptr_t value)
{
	WND *w = find(h);
	intptr_t old;
	if (!w || index != GWL_WNDPROC)
		return 0;
	old = (intptr_t)w->proc;
	w->proc = (WNDPROC)value;
	return old;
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
