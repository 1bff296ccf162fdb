/*
 * Stand-in for a real serial port's modem lines (DTR, RTS, ...), loaded with LD_PRELOAD so that
 * Mono's SerialPort can open a pty bridged by socat to the stand-in register. A pty answers
 * TIOCMGET, TIOCMSET, TIOCMBIS and TIOCMBIC with ENOTTY; here they succeed on one line state kept
 * in memory. Every other ioctl, and these four on a device that supports them, go to libc.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static int lines;

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real_ioctl)(int, unsigned long, ...);
	va_list ap;
	va_start(ap, request);
	void *arg = va_arg(ap, void *);
	va_end(ap);
	if (!real_ioctl)
		real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
	int result = real_ioctl(fd, request, arg);
	if (result != -1 || errno != ENOTTY)
		return result;
	switch (request) {
	case TIOCMGET: *(int *)arg = lines; return 0;
	case TIOCMSET: lines = *(int *)arg; return 0;
	case TIOCMBIS: lines |= *(int *)arg; return 0;
	case TIOCMBIC: lines &= ~*(int *)arg; return 0;
	}
	return result;
}
