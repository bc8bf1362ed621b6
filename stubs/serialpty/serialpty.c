/* STAND-IN (not part of CysaZo): what a real serial port's driver does and a Linux
 * pseudo-terminal does not. A pty drops the parity and stop-bit settings a program makes
 * (c_cflag PARENB, PARODD, CSTOPB, CSIZE) and has no modem lines (DTR, RTS), so Mono's
 * SerialPort refuses to open a socat port pair with CysaZo's settings (8O1 for the adapter,
 * 7O2 for the radio clock). Loaded with LD_PRELOAD into mono, this library keeps the line
 * settings a program sets on a pty and gives them back, and keeps the modem lines, for ptys
 * only. Bytes pass unchanged; other files are not touched.
 * Also for serial ports in general: on Windows, SerialPort.ReadExisting returns at once with
 * what is buffered (often nothing). Mono asks the count (FIONREAD) and then waits in poll() for
 * the read timeout and throws TimeoutException when nothing comes, which the radio clock search
 * of CysaZo does not expect on a silent port. After a count of 0 on a terminal, the next poll of
 * that terminal reports it readable at once, so the read of 0 bytes returns empty, as on
 * Windows. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>
#include <poll.h>
#include <termios.h>
#include <unistd.h>

#define MAXFD 1024
#define LINE_BITS (PARENB | PARODD | CSTOPB | CSIZE)

static tcflag_t line[MAXFD];
static char has_line[MAXFD];
static int modem[MAXFD];
static char counted_empty[MAXFD];

/* Unix98 pty slaves have majors 136-143 */
static int is_pty(int fd)
{
    struct stat st;
    if (fd < 0 || fd >= MAXFD || fstat(fd, &st) != 0 || !S_ISCHR(st.st_mode))
        return 0;
    return major(st.st_rdev) >= 136 && major(st.st_rdev) <= 143;
}

int tcsetattr(int fd, int action, const struct termios *t)
{
    static int (*real)(int, int, const struct termios *);
    if (!real)
        real = (int (*)(int, int, const struct termios *))dlsym(RTLD_NEXT, "tcsetattr");
    int saved = errno;
    int r = real(fd, action, t);
    /* glibc reads the settings back and reports EINVAL when the pty dropped the parity */
    if (r == -1 && errno == EINVAL && is_pty(fd)) {
        errno = saved;
        r = 0;
    }
    if (r == 0 && is_pty(fd)) {
        line[fd] = t->c_cflag & LINE_BITS;
        has_line[fd] = 1;
    }
    return r;
}

int tcgetattr(int fd, struct termios *t)
{
    static int (*real)(int, struct termios *);
    if (!real)
        real = (int (*)(int, struct termios *))dlsym(RTLD_NEXT, "tcgetattr");
    int r = real(fd, t);
    if (r == 0 && is_pty(fd) && has_line[fd])
        t->c_cflag = (t->c_cflag & ~LINE_BITS) | line[fd];
    return r;
}

int ioctl(int fd, unsigned long req, ...)
{
    static int (*real)(int, unsigned long, void *);
    va_list ap;
    void *arg;
    va_start(ap, req);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real)
        real = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    if (req == FIONREAD && fd >= 0 && fd < MAXFD && isatty(fd)) {
        int r = real(fd, req, arg);
        counted_empty[fd] = r == 0 && *(int *)arg == 0;
        return r;
    }
    if ((req == TIOCMGET || req == TIOCMSET || req == TIOCMBIS || req == TIOCMBIC) && is_pty(fd)) {
        int *v = (int *)arg;
        if (req == TIOCMGET)
            *v = modem[fd];
        else if (req == TIOCMSET)
            modem[fd] = *v;
        else if (req == TIOCMBIS)
            modem[fd] |= *v;
        else
            modem[fd] &= ~*v;
        return 0;
    }
    return real(fd, req, arg);
}

int poll(struct pollfd *fds, nfds_t n, int timeout)
{
    static int (*real)(struct pollfd *, nfds_t, int);
    if (!real)
        real = (int (*)(struct pollfd *, nfds_t, int))dlsym(RTLD_NEXT, "poll");
    if (n == 1 && fds[0].fd >= 0 && fds[0].fd < MAXFD && counted_empty[fds[0].fd] && (fds[0].events & POLLIN)) {
        counted_empty[fds[0].fd] = 0;
        fds[0].revents = POLLIN;
        return 1;
    }
    return real(fds, n, timeout);
}
