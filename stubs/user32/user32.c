/*
 * Stand-in for Windows' user32 under Mono: PostMessage, FindWindow and SendMessage, reached
 * through the dllmap lines of DvTelPlayer.exe.config. A message goes to a window as the X
 * ClientMessage (_SWF_PostMessageAtom) that Mono's Windows Forms takes as a posted message.
 */
#include <stdint.h>
#include <string.h>
#include <unistd.h>
#include <pthread.h>
#include <X11/Xlib.h>

static Display *display;
static pthread_mutex_t display_lock = PTHREAD_MUTEX_INITIALIZER;
static int x_error;

static int on_x_error(Display *d, XErrorEvent *e)
{
    x_error = 1;
    return 0;
}

/* Opens this library's own connection once; the caller holds display_lock. */
static int open_display(void)
{
    if (display == NULL)
        display = XOpenDisplay(NULL);
    return display != NULL;
}

static int send_message(Window window, long msg, long wparam, long lparam)
{
    XEvent event;
    int (*old_handler)(Display *, XErrorEvent *);

    memset(&event, 0, sizeof event);
    event.xclient.type = ClientMessage;
    event.xclient.window = window;
    event.xclient.message_type = XInternAtom(display, "_SWF_PostMessageAtom", False);
    event.xclient.format = 32;
    event.xclient.data.l[0] = (long)window;
    event.xclient.data.l[1] = msg;
    event.xclient.data.l[2] = wparam;
    event.xclient.data.l[3] = lparam;

    x_error = 0;
    old_handler = XSetErrorHandler(on_x_error);
    XSendEvent(display, window, False, NoEventMask, &event);
    XSync(display, False);
    XSetErrorHandler(old_handler);
    return !x_error;
}

static int window_exists(Window window)
{
    XWindowAttributes attributes;
    int (*old_handler)(Display *, XErrorEvent *);
    int found;

    x_error = 0;
    old_handler = XSetErrorHandler(on_x_error);
    found = XGetWindowAttributes(display, window, &attributes);
    XSync(display, False);
    XSetErrorHandler(old_handler);
    return found && !x_error;
}

/* Depth-first search for the window named title; gives its first child, the form's handle. */
static Window find_titled(Window parent, const char *title)
{
    Window root, parent_of, *children = NULL, found = 0;
    unsigned int count, i;
    char *name = NULL;

    if (XFetchName(display, parent, &name) && name != NULL)
    {
        int same = strcmp(name, title) == 0;
        XFree(name);
        if (same)
        {
            if (XQueryTree(display, parent, &root, &parent_of, &children, &count) && count > 0)
                found = children[0];
            if (children)
                XFree(children);
            return found;
        }
    }

    if (!XQueryTree(display, parent, &root, &parent_of, &children, &count))
        return 0;
    for (i = 0; i < count && found == 0; i++)
        found = find_titled(children[i], title);
    if (children)
        XFree(children);
    return found;
}

intptr_t PostMessage(intptr_t hwnd, int msg, intptr_t wparam, intptr_t lparam)
{
    int sent = 0;

    pthread_mutex_lock(&display_lock);
    if (open_display())
        sent = send_message((Window)hwnd, msg, wparam, lparam);
    pthread_mutex_unlock(&display_lock);
    return sent;
}

intptr_t FindWindow(const char *class_name, const char *title)
{
    Window found = 0;
    int (*old_handler)(Display *, XErrorEvent *);

    pthread_mutex_lock(&display_lock);
    if (title != NULL && open_display())
    {
        old_handler = XSetErrorHandler(on_x_error);
        found = find_titled(DefaultRootWindow(display), title);
        XSync(display, False);
        XSetErrorHandler(old_handler);
    }
    pthread_mutex_unlock(&display_lock);
    return (intptr_t)found;
}

/*
 * Posts the message, then answers 0 once the window is gone (its process ended on the message),
 * or 1 when it is still there after four seconds.
 */
int SendMessage(int hwnd, int msg, int wparam, int lparam)
{
    int tries, sent = 0;

    pthread_mutex_lock(&display_lock);
    if (open_display())
        sent = send_message((Window)hwnd, msg, wparam, lparam);
    pthread_mutex_unlock(&display_lock);
    if (!sent)
        return 0;

    for (tries = 0; tries < 40; tries++)
    {
        usleep(100000);
        pthread_mutex_lock(&display_lock);
        sent = window_exists((Window)hwnd);
        pthread_mutex_unlock(&display_lock);
        if (!sent)
            return 0;
    }
    return 1;
}
