/*
 * Stand-in for the two user32.dll functions that the EULA check calls (Windows API, not on this
 * system). Built with gcc as libuser32.so and found through LD_LIBRARY_PATH. There is no window
 * system: the message box prints its caption and text to standard error and answers OK.
 */
#include <stdint.h>
#include <stdio.h>

#define IDOK 1

/* Writes a NUL-terminated UTF-16 string to the stream as UTF-8. */
static void write_utf16(FILE *stream, const uint16_t *text)
{
	for (; text != NULL && *text != 0; text++) {
		uint32_t c = *text;
		if (c >= 0xD800 && c < 0xDC00 && text[1] >= 0xDC00 && text[1] < 0xE000) {
			c = 0x10000 + ((c - 0xD800) << 10) + (*++text - 0xDC00);
		}
		if (c < 0x80) {
			fputc((int)c, stream);
		} else if (c < 0x800) {
			fputc(0xC0 | (c >> 6), stream);
			fputc(0x80 | (c & 0x3F), stream);
		} else if (c < 0x10000) {
			fputc(0xE0 | (c >> 12), stream);
			fputc(0x80 | ((c >> 6) & 0x3F), stream);
			fputc(0x80 | (c & 0x3F), stream);
		} else {
			fputc(0xF0 | (c >> 18), stream);
			fputc(0x80 | ((c >> 12) & 0x3F), stream);
			fputc(0x80 | ((c >> 6) & 0x3F), stream);
			fputc(0x80 | (c & 0x3F), stream);
		}
	}
}

int MessageBoxW(void *window, const uint16_t *text, const uint16_t *caption, unsigned int type)
{
	(void)window;
	(void)type;
	fputs("[", stderr);
	write_utf16(stderr, caption);
	fputs("] ", stderr);
	write_utf16(stderr, text);
	fputs("\n", stderr);
	fflush(stderr);
	return IDOK;
}

void *GetForegroundWindow(void)
{
	return NULL;
}
