/* Stand-in for a serial port's modem lines, loaded with LD_PRELOAD under Mono.
 * The target unit's stand-in is a pseudo-terminal, which has no modem lines: the ioctls that
 * read and set them fail with ENOTTY, and Mono's SerialPort.Open, which sets DTR, then throws.
 * Here those four requests succeed instead (the lines read as all off); every other ioctl, and
 * these on a real serial port, go to the C library unchanged.
 * Built by start.sh and tests/run.sh: gcc -shared -fPIC -o stubs/obj/ptyioctl.so stubs/ptyioctl.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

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
