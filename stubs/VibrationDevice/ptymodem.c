/* A plain stand-in for a serial port's modem lines, not a driver: loaded with LD_PRELOAD into
 * mono so that Mono's SerialPort can open a pty (the vibration device stand-in's port). A pty
 * refuses the modem-line calls that Mono makes when it opens a port; here a terminal that
 * refuses them answers as a port with no modem lines: TIOCMGET gives no line set, TIOCMSET,
 * TIOCMBIS and TIOCMBIC succeed. Every call goes to the real ioctl first.
 * Build: gcc -shared -fPIC -o libptymodem.so ptymodem.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    va_start(args, request);
    void *arg = va_arg(args, void *);
    va_end(args);

    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY && isatty(fd)) {
        if (request == TIOCMGET) {
            *(int *)arg = 0;
            return 0;
        }
        if (request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)
            return 0;
    }
    return result;
}
