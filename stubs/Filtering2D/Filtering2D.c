/*
 * Stand-in for Filtering2D.dll, the scanner's native 2D smoothing library, which is not in the
 * repository. Built as libFiltering2D.so beside Ixsavio.exe, where Mono finds it for
 * [DllImport("Filtering2D.dll")]. Only Filter2DImage, which LoopLutClass.LoopLUT calls, is here.
 */
#include <stdlib.h>
#include <string.h>

/* System.Drawing.Size, passed by value. */
typedef struct
{
    int width;
    int height;
} image_size;

/*
 * Smooths an 8-bit image: a 1-2-1 filter across and down, applied as many times as the level in
 * the low byte of mode_level (the word ConfigurationClass.ComposeModeLevel packs). Level 0
 * leaves the image as it is. Target and source may be the same buffer; both rows are stride
 * bytes apart. Returns 0, or -1 on bad arguments.
 */
int Filter2DImage(unsigned char *target, const unsigned char *source, image_size size, int stride, unsigned mode_level)
{
    int level = (int)(mode_level & 0xff);
    int w = size.width, h = size.height;
    int pass, x, y;
    unsigned char *work, *above;

    if (target == NULL || source == NULL || w <= 0 || h <= 0 || stride < w)
        return -1;

    work = (unsigned char *)malloc((size_t)w * h);
    above = (unsigned char *)malloc((size_t)w);
    if (work == NULL || above == NULL)
    {
        free(work);
        free(above);
        return -1;
    }
    for (y = 0; y < h; y++)
        memcpy(work + (size_t)y * w, source + (size_t)y * stride, (size_t)w);

    for (pass = 0; pass < level; pass++)
    {
        /* across each row, keeping the unfiltered pixel on the left */
        for (y = 0; y < h; y++)
        {
            unsigned char *line = work + (size_t)y * w;
            int left = line[0];
            for (x = 0; x < w; x++)
            {
                int centre = line[x], right = x < w - 1 ? line[x + 1] : centre;
                line[x] = (unsigned char)((left + 2 * centre + right + 2) / 4);
                left = centre;
            }
        }
        /* down each column, keeping the unfiltered row above */
        memcpy(above, work, (size_t)w);
        for (y = 0; y < h; y++)
        {
            unsigned char *line = work + (size_t)y * w;
            for (x = 0; x < w; x++)
            {
                int centre = line[x], below = y < h - 1 ? line[x + w] : centre;
                line[x] = (unsigned char)((above[x] + 2 * centre + below + 2) / 4);
                above[x] = (unsigned char)centre;
            }
        }
    }

    for (y = 0; y < h; y++)
        memcpy(target + (size_t)y * stride, work + (size_t)y * w, (size_t)w);
    free(work);
    free(above);
    return 0;
}
