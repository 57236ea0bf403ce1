/*
 * Stand-in for the native USPS encoder library usps4cb.dll, which can't be had here.
 * Exports USPS4CB(track, route, bars) as the component calls it; the encoding is done by
 * libzint (BARCODE_USPS_IMAIL). Each of the 65 bars is written as one character:
 * F full, A ascender, D descender, T tracker only, then a NUL.
 * Build: gcc -shared -fPIC -o libusps4cb.so usps4cb.c -lzint
 */
#include <stdio.h>
#include <string.h>
#include <zint.h>

/* Whether the module at row intRow, column intCol of the encoded symbol is set. */
static int ModuleIsSet(const struct zint_symbol *objSymbol, int intRow, int intCol)
{
    return ((objSymbol->encoded_data[intRow][intCol >> 3] >> (intCol & 7)) & 1);
}

int USPS4CB(const char *strTrack, const char *strRoute, char *strBars)
{
    char strData[64];
    struct zint_symbol *objSymbol;
    int intResult, intBar, bAscender, bDescender;

    strBars[0] = '\0';
    if (strTrack == NULL)
    {
        return (1);
    }
    /* zint takes the tracking code, then "-" and the routing code when one is given. */
    if (strRoute != NULL && strRoute[0] != '\0')
    {
        snprintf(strData, sizeof(strData), "%s-%s", strTrack, strRoute);
    }
    else
    {
        snprintf(strData, sizeof(strData), "%s", strTrack);
    }

    objSymbol = ZBarcode_Create();
    if (objSymbol == NULL)
    {
        return (1);
    }
    objSymbol->symbology = BARCODE_USPS_IMAIL;
    intResult = ZBarcode_Encode(objSymbol, (const unsigned char *)strData, (int)strlen(strData));
    if (intResult >= ZINT_ERROR || objSymbol->rows != 3)
    {
        ZBarcode_Delete(objSymbol);
        return (intResult != 0 ? intResult : 1);
    }
    /* Rows are ascender, tracker and descender; the bars stand in every other column. */
    for (intBar = 0; intBar < 65; intBar++)
    {
        bAscender = ModuleIsSet(objSymbol, 0, intBar * 2);
        bDescender = ModuleIsSet(objSymbol, 2, intBar * 2);
        strBars[intBar] = bAscender ? (bDescender ? 'F' : 'A') : (bDescender ? 'D' : 'T');
    }
    strBars[65] = '\0';
    ZBarcode_Delete(objSymbol);
    return (0);
}
