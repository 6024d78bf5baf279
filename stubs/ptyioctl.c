/* LD_PRELOAD library that lets Mono's SerialPort open a pseudo-terminal, standing in for a real
   serial port's modem lines: where the real ioctl fails with ENOTTY, TIOCMGET/TIOCMBIS/TIOCMBIC/
   TIOCMSET are answered as done (TIOCMGET gives no lines set). Every other call passes through. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long req, ...)
{
	static int (*real)(int, unsigned long, ...);
	va_list ap;
	va_start(ap, req);
	void *arg = va_arg(ap, void *);
	va_end(ap);
	if (!real)
		real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
	int r = real(fd, req, arg);
	if (r == -1 && errno == ENOTTY &&
	    (req == TIOCMGET || req == TIOCMBIS || req == TIOCMBIC || req == TIOCMSET)) {
		if (req == TIOCMGET)
			*(int *)arg = 0;
		return 0;
	}
	return r;
}
