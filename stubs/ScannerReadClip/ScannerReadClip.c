/*
 * Stand-in for ScannerReadClip.dll, the scanner's native scan-converter library, which is not
 * in the repository. Built as libScannerReadClip.so beside Ixsavio.exe, where Mono finds it for
 * [DllImport("ScannerReadClip.dll")]. Only the function the viewer calls is here:
 * BuildScanConverter, for linear-probe and cross-beam clips (MELVAVEL.ReadClip.Converter).
 *
 * The input data is already converted in depth: output row y reads data row y. The table only
 * says, for each output pixel, which beam lines it lies between.
 */
#include <math.h>
#include <stddef.h>

/* Fixed point with 10 fractional bits (Melvavel.Computing.FixFloat). */
#define FIX(v) ((double)(v) / 1024.0)

#define ORIENTATION_RIGHT 0x01
#define ORIENTATION_BOTTOM 0x02

#define FLAGS_LUT_CROSSBEAM_LEFT 0x40
#define FLAGS_LUT_CROSSBEAM_RIGHT 0x80

/* Beam lines 0 to 126 span probe_width; data line 127 is the black line ("no data"). */
#define LINES 127
#define NO_DATA 127
/* Cross-beam rows interleave the two steered sets: left line k at 2k, right line k at 2k + 1. */
#define CROSSBEAM_LEFT_BLACK 254
#define CROSSBEAM_RIGHT_BLACK 255

/* Layout of the C# struct MELVAVEL.ReadClip.scan_geometry. */
typedef struct
{
    int struct_size;
    int probe_width;       /* FixFloat, mm */
    int probe_center;      /* FixFloat */
    int data_position_x;   /* FixFloat, output x of beam line 0 in pixels */
    int data_position_y;   /* FixFloat */
    int data_width;        /* data lines: 128, 256 for cross-beam */
    int data_height;       /* data rows */
    int data_depth;        /* FixFloat, mm */
    int image_x;
    int image_y;
    int image_width;
    int image_height;
    int image_depth;       /* FixFloat, mm over image_height rows */
    int orientation;
    float angle;           /* cross-beam steering angle, radians */
    float virtual_lens;    /* mm from the virtual element to the skin */
    int flags;
} scan_geometry;

/* Beam line under output column x, as a fractional line number; negative or past the last line
   when the column is off the probe. */
static double line_at(const scan_geometry *g, double x, double step)
{
    return (x - FIX(g->data_position_x)) / step;
}

/* Splits a line position into the line below it and the weight, in 1/256, of the next line. */
static int split(double line, int *weight)
{
    int below = (int)floor(line);
    int w = (int)((line - below) * 256.0);
    if (w > 255)
        w = 255;
    *weight = w;
    return below;
}

int BuildScanConverter(scan_geometry *g, unsigned char *lutscan)
{
    int x, y;
    double pixel, step, tangent;
    int crossbeam;

    if (g == NULL || lutscan == NULL || g->struct_size != (int)sizeof(scan_geometry))
        return -1;
    if (g->image_width <= 0 || g->image_height <= 0 || g->image_depth <= 0 || g->probe_width <= 0)
        return -1;

    pixel = FIX(g->image_depth) / g->image_height;     /* mm per pixel, square pixels */
    step = FIX(g->probe_width) / (LINES - 1) / pixel;    /* pixels between two beam lines */
    crossbeam = (g->flags & (FLAGS_LUT_CROSSBEAM_LEFT | FLAGS_LUT_CROSSBEAM_RIGHT)) != 0;
    tangent = tan(g->angle);

    for (y = 0; y < g->image_height; y++)
    {
        /* depth below the virtual element of the row's data, for the steered beams */
        int row = (g->orientation & ORIENTATION_BOTTOM) ? g->image_height - 1 - y : y;
        double shift = (row * pixel + g->virtual_lens) * tangent / pixel;

        for (x = 0; x < g->image_width; x++)
        {
            unsigned char *p = lutscan + 4 * ((size_t)y * g->image_width + x);
            double column = (g->orientation & ORIENTATION_RIGHT) ? g->image_width - 1 - x : x;
            int weight;

            if (!crossbeam)
            {
                double line = line_at(g, column, step);
                int below = split(line, &weight);
                if (line < 0 || line > LINES - 1)
                {
                    below = NO_DATA;
                    weight = 0;
                }
                p[0] = (unsigned char)(below & 0xff);
                p[1] = (unsigned char)(below >> 8);
                p[2] = (unsigned char)(weight & 0xff);
                p[3] = (unsigned char)(weight >> 8);
            }
            else
            {
                /* A beam steered left reaches this pixel from an element further right. */
                double left = line_at(g, column + shift, step);
                double right = line_at(g, column - shift, step);
                int below;

                p[0] = CROSSBEAM_LEFT_BLACK;
                p[1] = 0;
                if ((g->flags & FLAGS_LUT_CROSSBEAM_LEFT) && left >= 0 && left <= LINES - 1)
                {
                    below = split(left, &weight);
                    p[0] = (unsigned char)(2 * below);
                    p[1] = (unsigned char)weight;
                }
                p[2] = CROSSBEAM_RIGHT_BLACK;
                p[3] = 0;
                if ((g->flags & FLAGS_LUT_CROSSBEAM_RIGHT) && right >= 0 && right <= LINES - 1)
                {
                    below = split(right, &weight);
                    p[2] = (unsigned char)(2 * below + 1);
                    p[3] = (unsigned char)weight;
                }
            }
        }
    }
    return 0;
}
