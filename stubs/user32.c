/*
 * Stand-in for the two user32.dll calls that MPObox.WndProc makes while a file loads
 * (BeginPaint, EndPaint). Mono has no user32; this library lets the paint handler run.
 * It is not Windows: BeginPaint clears the PAINTSTRUCT and gives no device context
 * (MPObox paints through CreateGraphics), and EndPaint reports success.
 * Built into libuser32.so by the Makefile; Mono finds it on LD_LIBRARY_PATH.
 */
#include <stdint.h>
#include <string.h>

typedef struct {
	int32_t left, top, right, bottom;
} RECT;

typedef struct {
	void *hdc;
	int32_t fErase;
	RECT rcPaint;
	int32_t fRestore;
	int32_t fIncUpdate;
	uint8_t rgbReserved[32];
} PAINTSTRUCT;

void *BeginPaint(void *hWnd, PAINTSTRUCT *ps)
{
	(void)hWnd;
	memset(ps, 0, sizeof(*ps));
	return NULL;
}

intptr_t EndPaint(void *hWnd, PAINTSTRUCT *ps)
{
	(void)hWnd;
	(void)ps;
	return 1;
}
