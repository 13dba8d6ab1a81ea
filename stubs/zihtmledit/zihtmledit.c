/* Stand-in for ZIHTMLEdit.dll, the HTML editor that TextEditToolBar (part 018) opens on a file.
   No editor is run: EditFile1 leaves the file as it is and reports whether it could be read,
   so the caller reloads the text it wrote. */
#include <stdio.h>

int IsSupport(void)
{
	return 1;
}

int EditFile1(int app_handle, const char *file_name, int pictures, int show_styles)
{
	FILE *f = fopen(file_name, "rb");
	if (!f) return 0;
	fclose(f);
	return 1;
}
