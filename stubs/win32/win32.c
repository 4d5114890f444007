/*
 * Stand-in for the Windows user32/gdi32 calls of TALDANEX (MapView's screen metrics and
 * GeoFont's GDI text calls), for Mono on Linux. TALDANEX.dll.config maps "user32.dll" and
 * "gdi32.dll" to this library.
 * GetDC/GetDeviceCaps answer from the X display. The GDI text calls keep the font and device
 * state they are given; DrawText draws nothing, as there is no GDI device here.
 */
#include <X11/Xlib.h>
#include <stdlib.h>
#include <string.h>

typedef struct { int cx, cy; } SIZE;
typedef struct { int left, top, right, bottom; } RECT;
typedef struct {
    int height, width, escapement, orientation, weight;
    unsigned char italic, underline, strikeout, charset, outprecision, clipprecision, quality, pitchandfamily;
    unsigned short facename[32];
} LOGFONTW;

static Display *display;

/* GetDC(0): the device of the X display; 0 when there is no display. */
void *GetDC(int hwnd)
{
    if (!display)
        display = XOpenDisplay(NULL);
    return display;
}

int ReleaseDC(int hwnd, void *hdc)
{
    return 1;
}

/* HORZSIZE 4, VERTSIZE 6, HORZRES 8, VERTRES 10, LOGPIXELSX 88, LOGPIXELSY 90 */
int GetDeviceCaps(void *hdc, int index)
{
    if (!hdc || hdc != display)
        return 0;
    int s = DefaultScreen(display);
    int w = DisplayWidth(display, s), h = DisplayHeight(display, s);
    int wmm = DisplayWidthMM(display, s), hmm = DisplayHeightMM(display, s);
    switch (index) {
    case 4: return wmm;
    case 6: return hmm;
    case 8: return w;
    case 10: return h;
    case 88: return wmm ? (int)(w * 25.4 / wmm + 0.5) : 96;
    case 90: return hmm ? (int)(h * 25.4 / hmm + 0.5) : 96;
    }
    return 0;
}

/* A font handle holds a copy of its LOGFONT. */
void *CreateFontIndirectW(const LOGFONTW *lf)
{
    LOGFONTW *f = malloc(sizeof(LOGFONTW));
    memcpy(f, lf, sizeof(LOGFONTW));
    return f;
}

/* The device keeps one selected font; the old one is returned. */
static void *selected;

void *SelectObject(void *hdc, void *obj)
{
    void *old = selected;
    selected = obj;
    return old;
}

/* Extent of the text in the selected font: width per character, height of the font. */
int GetTextExtentPoint32W(void *hdc, const unsigned short *str, int count, SIZE *size)
{
    LOGFONTW *f = selected;
    int h = f ? abs(f->height) : 12, w = f && f->width ? abs(f->width) : h / 2;
    size->cx = w * count;
    size->cy = h;
    return 1;
}

static unsigned int textcolor, bkmode = 1, textalign;

unsigned int SetTextColor(void *hdc, unsigned int color)
{
    unsigned int old = textcolor;
    textcolor = color;
    return old;
}

int SetBkMode(void *hdc, int mode)
{
    int old = bkmode;
    bkmode = mode;
    return old;
}

unsigned int SetTextAlign(void *hdc, unsigned int align)
{
    unsigned int old = textalign;
    textalign = align;
    return old;
}

int DrawTextW(void *hdc, const unsigned short *str, int count, RECT *rect, unsigned int format)
{
    return 0;
}

/* A region handle holds its rectangle. */
void *CreateRectRgn(int x1, int y1, int x2, int y2)
{
    RECT *r = malloc(sizeof(RECT));
    r->left = x1; r->top = y1; r->right = x2; r->bottom = y2;
    return r;
}

static void *cliprgn;

int SelectClipRgn(void *hdc, void *rgn)
{
    cliprgn = rgn;
    return rgn ? 2 : 1;
}

int DeleteObject(void *obj)
{
    if (!obj)
        return 0;
    if (obj == selected)
        selected = NULL;
    if (obj == cliprgn)
        cliprgn = NULL;
    free(obj);
    return 1;
}
