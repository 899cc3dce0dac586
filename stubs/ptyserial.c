/*
 * Stand-in for the modem lines and the parity of a serial port, for the device stand-in's
 * pseudo-terminal. Preloaded into mono (LD_PRELOAD), it answers TIOCMGET, TIOCMSET, TIOCMBIS and
 * TIOCMBIC for a descriptor that has no modem lines by keeping the line bits in a variable, so
 * that SerialPort.Open() can set RTS and DTR; and since a pseudo-terminal carries no parity bit,
 * a tcsetattr() that it refuses for asking for parity is done again without it, so that the port
 * can be opened a second time. Every other call goes to the real function.
 * A real serial port needs neither this file nor softstarter.py.
 * Build: gcc -shared -fPIC -o stubs/ptyserial.so stubs/ptyserial.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <stddef.h>
#include <sys/ioctl.h>
#include <termios.h>

static int modem_lines;
static int (*real_ioctl)(int, unsigned long, void *);

static int call_real_ioctl(int fd, unsigned long request, void *argument)
{
    if (real_ioctl == NULL)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    return real_ioctl(fd, request, argument);
}

int ioctl(int fd, unsigned long request, ...)
{
    va_list arguments;
    void *argument;
    int *bits;
    int result;

    va_start(arguments, request);
    argument = va_arg(arguments, void *);
    va_end(arguments);
    result = call_real_ioctl(fd, request, argument);
    if (result != -1 || errno != ENOTTY)
        return result;

    bits = argument;
    switch (request) {
    case TIOCMGET:
        *bits = modem_lines;
        return 0;
    case TIOCMSET:
        modem_lines = *bits;
        return 0;
    case TIOCMBIS:
        modem_lines |= *bits;
        return 0;
    case TIOCMBIC:
        modem_lines &= ~*bits;
        return 0;
    }
    return result;
}

int tcsetattr(int fd, int actions, const struct termios *settings)
{
    static int (*real_tcsetattr)(int, int, const struct termios *);
    struct termios without_parity;
    int bits;

    if (real_tcsetattr == NULL)
        real_tcsetattr = (int (*)(int, int, const struct termios *))dlsym(RTLD_NEXT, "tcsetattr");
    if (real_tcsetattr(fd, actions, settings) == 0)
        return 0;
    if (errno != EINVAL || !(settings->c_cflag & PARENB) || call_real_ioctl(fd, TIOCMGET, &bits) != -1)
        return -1;
    without_parity = *settings;
    without_parity.c_cflag &= ~PARENB;
    return real_tcsetattr(fd, actions, &without_parity);
}
