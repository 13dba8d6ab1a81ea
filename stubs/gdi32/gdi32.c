/* Stand-in for gdi32.dll (Windows GDI): GetTextExtentPoint32, SelectObject and DeleteObject as
   GraphicUtils.GetTextExtentPoint (part 018) calls them under Mono. There Graphics.GetHdc() gives the
   libgdiplus GpGraphics and Font.ToHfont() the Font's own GpFont, so the text is measured by
   libgdiplus (GdipMeasureString, typographic as GDI) with the font selected into that "DC". */
#include <math.h>

typedef struct { float x, y, width, height; } RectF;
typedef struct { int cx, cy; } SIZE;
int GdipMeasureString(void *graphics, const unsigned short *text, int length, void *font,
	const RectF *layout, void *format, RectF *box, int *fitted, int *lines);
int GdipStringFormatGetGenericTypographic(void **format);

/* The font selected into each DC; a DC whose font is selected out again frees its slot. */
static struct { void *dc, *font; } selected[16];

void *SelectObject(void *dc, void *obj)
{
	int i, free_slot = -1;
	for (i = 0; i < 16; i++) {
		if (selected[i].dc == dc) {
			void *old = selected[i].font;
			selected[i].font = obj;
			if (!obj) selected[i].dc = 0;
			return old;
		}
		if (!selected[i].dc && free_slot < 0) free_slot = i;
	}
	if (obj && free_slot >= 0) {
		selected[free_slot].dc = dc;
		selected[free_slot].font = obj;
	}
	return 0;
}

/* The GpFont belongs to the managed Font, which frees it; a font still selected is not deleted. */
int DeleteObject(void *obj)
{
	int i;
	for (i = 0; i < 16; i++)
		if (selected[i].dc && selected[i].font == obj) return 0;
	return obj != 0;
}

/* The string comes as UTF-8 (Mono marshals an ANSI string so); count is its length in UTF-16 units. */
int GetTextExtentPoint32(void *dc, const char *s, int count, SIZE *size)
{
	unsigned short text[1024];
	const unsigned char *p = (const unsigned char *)s;
	void *font = 0, *format;
	RectF layout = { 0, 0, 0, 0 }, box;
	int i, n = 0;
	for (i = 0; i < 16; i++)
		if (selected[i].dc == dc && dc) font = selected[i].font;
	if (!font) return 0;
	while (*p && n < count && n < 1022) {
		unsigned int c = *p++;
		int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
		if (more) c &= 0x3F >> more;
		for (; more && *p; more--) c = (c << 6) | (*p++ & 0x3F);
		if (c >= 0x10000) {
			text[n++] = 0xD800 + ((c - 0x10000) >> 10);
			c = 0xDC00 + (c & 0x3FF);
		}
		text[n++] = c;
	}
	if (GdipStringFormatGetGenericTypographic(&format) ||
	    GdipMeasureString(dc, text, n, font, &layout, format, &box, 0, 0))
		return 0;
	size->cx = (int)ceilf(box.width);
	size->cy = (int)ceilf(box.height);
	return 1;
}
