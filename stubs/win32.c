/* Stand-in for the Windows entry points that Module1 imports and that Linux lacks:
 * KERNEL32's EncodePointer and DecodePointer, msvcrt's _cexit and msvcp100's Orphan_all.
 * Built with gcc -m32 -shared -fPIC into libwin32.so; Module1.dll.config maps the names to it. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <time.h>
#include <unistd.h>

static uintptr_t cookie;

static uintptr_t get_cookie(void)
{
	if (cookie == 0) {
		srand((unsigned)time(NULL) ^ (unsigned)getpid());
		do
			cookie = ((uintptr_t)rand() << 16) ^ (uintptr_t)rand();
		while (cookie == 0);
	}
	return cookie;
}

void *EncodePointer(void *ptr) { return (void *)((uintptr_t)ptr ^ get_cookie()); }

void *DecodePointer(void *ptr) { return (void *)((uintptr_t)ptr ^ get_cookie()); }

/* The C runtime's exit without ending the process: the stdio streams are flushed. */
void _cexit(void) { fflush(NULL); }

/* Release-mode containers keep no list of iterators, so there is nothing to orphan. */
void Orphan_all(void *container) { (void)container; }
