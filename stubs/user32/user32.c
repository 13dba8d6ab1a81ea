/* Stand-in for user32.dll (Windows): RegisterWindowMessage and SetForegroundWindow as part 019's
   Win32API imports them under Mono. A registered message's code is the name's hash (FNV-1a over the
   name with ASCII letters folded, as Windows compares the names without case) put into the range
   Windows gives registered messages, 0xC000-0xFFFF: the same name gives the same code in every
   process, with no table to share. SetForegroundWindow raises the X11 top-level window that holds the
   Mono window handle and gives it the input focus (Xlib, declared here so that libX11.so.6 suffices). */
#include <stddef.h>

typedef unsigned long Window;
typedef struct _XDisplay Display;
Display *XOpenDisplay(const char *name);
int XCloseDisplay(Display *display);
int XQueryTree(Display *display, Window w, Window *root, Window *parent, Window **children, unsigned int *count);
int XFree(void *data);
int XRaiseWindow(Display *display, Window w);
int XSetInputFocus(Display *display, Window focus, int revert_to, unsigned long time);
int XSync(Display *display, int discard);
typedef int (*XErrorHandler)(Display *, void *);
XErrorHandler XSetErrorHandler(XErrorHandler handler);

/* A handle that is no window gives an X error, which would end the process by default. */
static int failed;
static int ignore_error(Display *display, void *event) { failed = 1; return 0; }

int RegisterWindowMessage(const char *name)
{
	unsigned int hash = 2166136261u;
	if (!name || !*name) return 0;
	for (; *name; name++) {
		unsigned char c = (unsigned char)*name;
		if (c >= 'a' && c <= 'z') c -= 'a' - 'A';
		hash = (hash ^ c) * 16777619u;
	}
	return 0xC000 + (int)(hash % 0x4000);
}

int SetForegroundWindow(void *handle)
{
	Window w = (Window)handle, root, parent, *children;
	unsigned int count;
	Display *display = XOpenDisplay(NULL);
	XErrorHandler previous;
	if (!display) return 0;
	previous = XSetErrorHandler(ignore_error);
	failed = 0;
	/* Up to the child of the root: the top-level window a window manager or the user sees. */
	while (XQueryTree(display, w, &root, &parent, &children, &count)) {
		if (children) XFree(children);
		if (parent == root) {
			XRaiseWindow(display, w);
			XSetInputFocus(display, w, 2 /* RevertToParent */, 0 /* CurrentTime */);
			XSync(display, 0);
			XSetErrorHandler(previous);
			XCloseDisplay(display);
			return !failed;
		}
		w = parent;
	}
	XSetErrorHandler(previous);
	XCloseDisplay(display);
	return 0;
}
