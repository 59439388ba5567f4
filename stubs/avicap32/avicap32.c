/* Stand-in for a webcam and the Windows parts the WebCam performer (TelriRio) reaches it through:
   avicap32.dll (capGetDriverDescriptionA lists one capture driver, capCreateCaptureWindowA makes its
   capture window), user32.dll's SendMessage with the WM_CAP_* messages, SetWindowPos and DestroyWindow
   on that window, the clipboard the capture window copies a frame to (OpenClipboard, EmptyClipboard,
   SetClipboardData, GetClipboardData, IsClipboardFormatAvailable, CloseClipboard; CF_DIB only), and the
   helper webcamutil.dll (fnWebCam*). TelriRio.dll.config maps those DLL names here.
   The device is a plain one: its frames are a generated 320x240 picture, 24 bits a pixel, that changes
   with time (a colour gradient moving one step a frame at the preview rate). The capture window keeps
   what the messages set (connected driver, preview on or off, preview rate, scaling, capture file, size)
   and draws nothing. WM_CAP_EDIT_COPY puts the current frame on the clipboard as a DIB; WM_CAP_SEQUENCE
   starts recording into the capture file and WM_CAP_STOP (or destroying the window) ends it, writing the
   frames of that time, at 15 frames a second, as an uncompressed AVI file. The source, format and
   display dialogs have nothing to choose for this device and show nothing. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define MAXWND 64
#define HWND_BASE 0x7E000000
#define FRAME_W 320
#define FRAME_H 240
#define FRAME_BYTES (FRAME_W * FRAME_H * 3)
#define CAPTURE_FPS 15
#define CF_DIB 8
#define SWP_NOSIZE 0x0001
#define SWP_NOMOVE 0x0002

#define WM_CAP_START 0x0400
#define WM_CAP_DRIVER_CONNECT (WM_CAP_START + 10)
#define WM_CAP_DRIVER_DISCONNECT (WM_CAP_START + 11)
#define WM_CAP_FILE_SET_CAPTURE_FILEA (WM_CAP_START + 20)
#define WM_CAP_FILE_ALLOCATE (WM_CAP_START + 22)
#define WM_CAP_EDIT_COPY (WM_CAP_START + 30)
#define WM_CAP_SET_PREVIEW (WM_CAP_START + 50)
#define WM_CAP_SET_PREVIEWRATE (WM_CAP_START + 52)
#define WM_CAP_SET_SCALE (WM_CAP_START + 53)
#define WM_CAP_SEQUENCE (WM_CAP_START + 62)
#define WM_CAP_STOP (WM_CAP_START + 68)

typedef struct
{
	int used;
	intptr_t parent, hookParent;
	int x, y, cx, cy;
	int connected, preview, rate, scale;
	double t0;
	char file[1024];
	char timeText[128];
	FILE *rec;
	double recStart;
} CAPWND;

static CAPWND wnds[MAXWND];
static unsigned char *clip = NULL;

static double now_ms(void)
{
	struct timespec ts;
	clock_gettime(CLOCK_MONOTONIC, &ts);
	return ts.tv_sec * 1000.0 + ts.tv_nsec / 1e6;
}

static CAPWND *find(intptr_t h)
{
	intptr_t i = h - HWND_BASE;
	if (i < 0 || i >= MAXWND || !wnds[i].used)
		return NULL;
	return &wnds[i];
}

static void put16(unsigned char *p, unsigned v) { p[0] = v & 255; p[1] = (v >> 8) & 255; }
static void put32(unsigned char *p, unsigned v) { put16(p, v & 0xffff); put16(p + 2, v >> 16); }

/* A BITMAPINFOHEADER of one frame. */
static void frameHeader(unsigned char *p)
{
	memset(p, 0, 40);
	put32(p, 40);
	put32(p + 4, FRAME_W);
	put32(p + 8, FRAME_H);
	put16(p + 12, 1);
	put16(p + 14, 24);
	put32(p + 20, FRAME_BYTES);
}

/* Frame number n of the device: bottom-up rows of blue, green, red. */
static void frame(unsigned char *p, long n)
{
	int x, y;
	for (y = 0; y < FRAME_H; y++)
		for (x = 0; x < FRAME_W; x++, p += 3)
		{
			p[0] = (unsigned char)(x + n);
			p[1] = (unsigned char)(y + 2 * n);
			p[2] = (unsigned char)((x + y) / 2);
		}
}

/* The frame the device shows now: one step for each preview period since connecting. */
static long current(CAPWND *w)
{
	return (long)((now_ms() - w->t0) / (w->rate > 0 ? w->rate : 1));
}

/* ---- clipboard (CF_DIB) ---- */
int OpenClipboard(intptr_t owner) { return 1; }
int CloseClipboard(void) { return 1; }
int EmptyClipboard(void)
{
	free(clip);
	clip = NULL;
	return 1;
}
intptr_t SetClipboardData(unsigned fmt, intptr_t data)
{
	if (fmt != CF_DIB)
		return 0;
	EmptyClipboard();
	clip = (unsigned char *)data;
	return data;
}
intptr_t GetClipboardData(unsigned fmt)
{
	return fmt == CF_DIB ? (intptr_t)clip : 0;
}
int IsClipboardFormatAvailable(unsigned fmt)
{
	return fmt == CF_DIB && clip != NULL;
}

/* ---- recording ---- */
static void putTag(FILE *f, const char *tag, unsigned size)
{
	unsigned char b[4];
	fwrite(tag, 1, 4, f);
	put32(b, size);
	fwrite(b, 1, 4, f);
}

/* Writes the frames recorded since WM_CAP_SEQUENCE as an AVI file and closes it. */
static int stopRecording(CAPWND *w)
{
	unsigned char avih[56], strh[56], strf[40], idx[16];
	unsigned char *pix;
	long first, n, i;
	unsigned frameChunk = 8 + FRAME_BYTES, movi, hdrl, riff;

	if (!w->rec)
		return 0;
	n = (long)((now_ms() - w->recStart) * CAPTURE_FPS / 1000.0);
	if (n < 1)
		n = 1;
	first = current(w);
	movi = 4 + n * frameChunk;
	hdrl = 4 + 8 + 56 + 8 + 4 + 8 + 56 + 8 + 40;
	riff = 4 + 8 + hdrl + 8 + movi + 8 + 16 * n;

	memset(avih, 0, sizeof(avih));
	put32(avih, 1000000 / CAPTURE_FPS);
	put32(avih + 12, 0x10);			/* AVIF_HASINDEX */
	put32(avih + 16, (unsigned)n);
	put32(avih + 24, 1);
	put32(avih + 28, FRAME_BYTES);
	put32(avih + 32, FRAME_W);
	put32(avih + 36, FRAME_H);
	memset(strh, 0, sizeof(strh));
	memcpy(strh, "vids", 4);
	memcpy(strh + 4, "DIB ", 4);
	put32(strh + 20, 1);
	put32(strh + 24, CAPTURE_FPS);
	put32(strh + 32, (unsigned)n);
	put32(strh + 36, FRAME_BYTES);
	put32(strh + 40, 0xffffffff);
	put16(strh + 52, FRAME_W);
	put16(strh + 54, FRAME_H);
	frameHeader(strf);

	putTag(w->rec, "RIFF", riff);
	fwrite("AVI ", 1, 4, w->rec);
	putTag(w->rec, "LIST", hdrl);
	fwrite("hdrl", 1, 4, w->rec);
	putTag(w->rec, "avih", 56);
	fwrite(avih, 1, 56, w->rec);
	putTag(w->rec, "LIST", 4 + 8 + 56 + 8 + 40);
	fwrite("strl", 1, 4, w->rec);
	putTag(w->rec, "strh", 56);
	fwrite(strh, 1, 56, w->rec);
	putTag(w->rec, "strf", 40);
	fwrite(strf, 1, 40, w->rec);
	putTag(w->rec, "LIST", movi);
	fwrite("movi", 1, 4, w->rec);
	pix = malloc(FRAME_BYTES);
	for (i = 0; i < n; i++)
	{
		frame(pix, first - n + 1 + i);
		putTag(w->rec, "00db", FRAME_BYTES);
		fwrite(pix, 1, FRAME_BYTES, w->rec);
	}
	free(pix);
	putTag(w->rec, "idx1", 16 * n);
	for (i = 0; i < n; i++)
	{
		memcpy(idx, "00db", 4);
		put32(idx + 4, 0x10);		/* AVIIF_KEYFRAME */
		put32(idx + 8, 4 + i * frameChunk);
		put32(idx + 12, FRAME_BYTES);
		fwrite(idx, 1, 16, w->rec);
	}
	fclose(w->rec);
	w->rec = NULL;
	return 1;
}

/* ---- avicap32 ---- */
int capGetDriverDescriptionA(short index, char *name, int cbName, char *ver, int cbVer)
{
	if (index != 0)
		return 0;
	if (name && cbName > 0)
		snprintf(name, (size_t)cbName, "%s", "Generated picture capture driver");
	if (ver && cbVer > 0)
		snprintf(ver, (size_t)cbVer, "%s", "Version 1.0");
	return 1;
}

intptr_t capCreateCaptureWindowA(const char *name, int style, int x, int y, int cx, short cy, intptr_t parent, int id)
{
	int i;
	for (i = 0; i < MAXWND; i++)
		if (!wnds[i].used)
		{
			memset(&wnds[i], 0, sizeof(CAPWND));
			wnds[i].used = 1;
			wnds[i].parent = parent;
			wnds[i].x = x;
			wnds[i].y = y;
			wnds[i].cx = cx;
			wnds[i].cy = cy;
			wnds[i].rate = 66;
			return HWND_BASE + i;
		}
	return 0;
}

/* ---- user32 on the capture window ---- */
intptr_t SendMessage(intptr_t h, int msg, int wParam, void *lParam)
{
	CAPWND *w = find(h);
	unsigned char *dib;
	char *s;

	if (!w)
		return 0;
	switch (msg)
	{
	case WM_CAP_DRIVER_CONNECT:
		if (wParam != 0)
			return 0;
		w->connected = 1;
		w->t0 = now_ms();
		return 1;
	case WM_CAP_DRIVER_DISCONNECT:
		stopRecording(w);
		w->connected = 0;
		w->preview = 0;
		return 1;
	case WM_CAP_SET_SCALE:
		w->scale = wParam != 0;
		return 1;
	case WM_CAP_SET_PREVIEWRATE:
		w->rate = wParam;
		return 1;
	case WM_CAP_SET_PREVIEW:
		w->preview = wParam != 0 && w->connected;
		return w->connected;
	case WM_CAP_FILE_SET_CAPTURE_FILEA:
		if (!lParam)
			return 0;
		snprintf(w->file, sizeof(w->file), "%s", (const char *)lParam);
		for (s = w->file; *s; s++)
			if (*s == '\\')
				*s = '/';
		return 1;
	case WM_CAP_FILE_ALLOCATE:
		return 1;
	case WM_CAP_EDIT_COPY:
		if (!w->connected)
			return 0;
		dib = malloc(40 + FRAME_BYTES);
		frameHeader(dib);
		frame(dib + 40, current(w));
		SetClipboardData(CF_DIB, (intptr_t)dib);
		return 1;
	case WM_CAP_SEQUENCE:
		if (!w->connected || w->rec || !w->file[0])
			return 0;
		w->rec = fopen(w->file, "wb");
		w->recStart = now_ms();
		return w->rec != NULL;
	case WM_CAP_STOP:
		return stopRecording(w);
	}
	return 0;
}

int SetWindowPos(intptr_t h, int after, int x, int y, int cx, int cy, int flags)
{
	CAPWND *w = find(h);
	if (!w)
		return 0;
	if (!(flags & SWP_NOMOVE))
	{
		w->x = x;
		w->y = y;
	}
	if (!(flags & SWP_NOSIZE))
	{
		w->cx = cx;
		w->cy = cy;
	}
	return 1;
}

int DestroyWindow(intptr_t h)
{
	CAPWND *w = find(h);
	if (!w)
		return 0;
	stopRecording(w);
	w->used = 0;
	return 1;
}

/* ---- webcamutil ---- */
void fnWebCamSelectSource(intptr_t h) { }
void fnWebCamSelectFormat(intptr_t h) { }
void fnWebCamSelectDisplay(intptr_t h) { }

/* The text (a time) the helper puts on the video; kept, not drawn. */
void fnWebCamAddTime(intptr_t h, const char *info)
{
	CAPWND *w = find(h);
	if (w)
		snprintf(w->timeText, sizeof(w->timeText), "%s", info ? info : "");
}

/* The size of the device's frames, once connected. */
void fnWebCamGetSize(intptr_t h, unsigned *width, unsigned *height)
{
	CAPWND *w = find(h);
	if (w && w->connected)
	{
		*width = FRAME_W;
		*height = FRAME_H;
	}
}

/* The window that gets the capture window's mouse and key input; this window has none. */
void fnWebCamHookUIEvents(intptr_t h, intptr_t parent)
{
	CAPWND *w = find(h);
	if (w)
		w->hookParent = parent;
}
