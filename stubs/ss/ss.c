/* Stand-in for ss.dll, the screen saver's global input hook (BrinoZa's MouseWatcher calls it).
   fnSetHook(hWnd) watches the X display this program runs on: a move of the pointer anywhere on
   it, or any other input (the X server's idle time starts again), is posted to the window hWnd
   as a mouse move, as the hook posted it to the watcher form; fnUnHook stops watching; fnHookOn
   tells whether it watches; testCallBack posts one mouse move to the window. Under Mono a
   form's handle is its X window, so the move reaches the form's MouseMove. */
#include <X11/Xlib.h>
#include <X11/extensions/scrnsaver.h>
#include <pthread.h>
#include <unistd.h>

static Window target;
static volatile int hooked;
static pthread_t th;

static void post(Display *d)
{
	XEvent ev = { 0 };
	ev.xmotion.type = MotionNotify;
	ev.xmotion.display = d;
	ev.xmotion.window = target;
	ev.xmotion.root = DefaultRootWindow(d);
	ev.xmotion.same_screen = True;
	/* no event mask: the event goes to the client that made the window, the program itself */
	XSendEvent(d, target, False, 0, &ev);
	XFlush(d);
}

static void *watch(void *arg)
{
	Display *d = arg;
	Window root = DefaultRootWindow(d), rw, cw;
	int x, y, wx, wy, lx, ly, ss = XScreenSaverQueryExtension(d, &wx, &wy);
	unsigned int m;
	unsigned long idle = 0;
	XScreenSaverInfo *info = XScreenSaverAllocInfo();
	XQueryPointer(d, root, &rw, &cw, &lx, &ly, &wx, &wy, &m);
	while (hooked) {
		usleep(200000);
		XQueryPointer(d, root, &rw, &cw, &x, &y, &wx, &wy, &m);
		if (ss)
			XScreenSaverQueryInfo(d, root, info);
		if (x != lx || y != ly || (ss && info->idle < idle))
			post(d);
		lx = x;
		ly = y;
		idle = ss ? info->idle : 0;
	}
	XFree(info);
	XCloseDisplay(d);
	return NULL;
}

int fnSetHook(void *hWnd)
{
	Display *d;
	if (hooked)
		return 0;
	d = XOpenDisplay(NULL);
	if (!d)
		return 0;
	target = (Window)hWnd;
	hooked = 1;
	if (pthread_create(&th, NULL, watch, d) != 0) {
		hooked = 0;
		XCloseDisplay(d);
		return 0;
	}
	return 1;
}

void fnUnHook(void)
{
	if (!hooked)
		return;
	hooked = 0;
	pthread_join(th, NULL);
}

int fnHookOn(void)
{
	return hooked;
}

void testCallBack(void)
{
	Display *d;
	if (!target || !(d = XOpenDisplay(NULL)))
		return;
	post(d);
	XCloseDisplay(d);
}
