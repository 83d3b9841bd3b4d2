/* Stand-in for a serial port's modem lines, loaded with LD_PRELOAD under Mono.
 * The target unit's stand-in is a pseudo-terminal, which has no modem lines: the ioctls that
 * read and set them fail with ENOTTY, and Mono's SerialPort.Open, which sets DTR, then throws.
 * Here those four requests succeed instead (the lines read as all off); every other ioctl, and
 * these on a real serial port, go to the C library unchanged.
 * A pseudo-terminal has no parity either: the kernel drops PARENB, and the C library's tcsetattr
 * reports EINVAL when nothing else changed, as on every Open after the first with Even or Odd.
 * On a pseudo-terminal that EINVAL is success.
 * Built by start.sh and tests/run.sh: gcc -shared -fPIC -o stubs/obj/ptyioctl.so stubs/ptyioctl.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <string.h>
#include <sys/ioctl.h>
#include <termios.h>
#include <unistd.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int ret;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
    {
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    }
    ret = real_ioctl(fd, request, arg);
    if (ret == -1 && errno == ENOTTY &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET)
        {
            *(int *)arg = 0;
        }
        return 0;
    }
    return ret;
}

int tcsetattr(int fd, int action, const struct termios *termios)
{
    static int (*real_tcsetattr)(int, int, const struct termios *);
    const char *name;
    int ret;

    if (!real_tcsetattr)
    {
        real_tcsetattr = (int (*)(int, int, const struct termios *))dlsym(RTLD_NEXT, "tcsetattr");
    }
    ret = real_tcsetattr(fd, action, termios);
    if (ret == -1 && errno == EINVAL)
    {
        name = ttyname(fd);
        if (name != NULL && strncmp(name, "/dev/pts/", 9) == 0)
        {
            return 0;
        }
        errno = EINVAL;
    }
    return ret;
}
