/*
 * Stand-ins for the maker's native libraries that the viewer and CalroRen import by DllImport:
 * RenderPDF.dll, CebxtoPngDllImg.dll, WrapEndecode.dll, FFmpegWrapper.dll, ConvertPostMsg.dll and
 * PCViewerDLLWrapper.dll. Only the entry points the code calls; build.sh links one DLL per library
 * and gives each entry point the exact name its DllImport asks for.
 * No PDF/CEBX renderer, video decoder or resource coding is here: a rendered page or frame is a
 * blank white image (a 24-bit BMP, which WPF and GDI+ recognise by content whatever the extension),
 * and encoded data is left as it is.
 */
#include <windows.h>

#define API __attribute__((stdcall))

/* Writes a white width x height 24-bit BMP to path; 0 on success, -1 on failure. */
static int WriteBlankBmp(const wchar_t *path, int width, int height)
{
    int row = (width * 3 + 3) & ~3;
    int result = -1;
    BITMAPFILEHEADER fh;
    BITMAPINFOHEADER ih;
    DWORD written;
    BYTE *line;
    HANDLE file;
    int y;

    if (path == NULL || width <= 0 || height <= 0)
        return -1;
    ZeroMemory(&fh, sizeof(fh));
    ZeroMemory(&ih, sizeof(ih));
    fh.bfType = 0x4D42;
    fh.bfOffBits = sizeof(fh) + sizeof(ih);
    fh.bfSize = fh.bfOffBits + (DWORD)row * height;
    ih.biSize = sizeof(ih);
    ih.biWidth = width;
    ih.biHeight = height;
    ih.biPlanes = 1;
    ih.biBitCount = 24;
    ih.biCompression = BI_RGB;
    ih.biSizeImage = (DWORD)row * height;

    line = (BYTE *)HeapAlloc(GetProcessHeap(), 0, row);
    if (line == NULL)
        return -1;
    FillMemory(line, row, 0xFF);
    file = CreateFileW(path, GENERIC_WRITE, 0, NULL, CREATE_ALWAYS, FILE_ATTRIBUTE_NORMAL, NULL);
    if (file != INVALID_HANDLE_VALUE)
    {
        if (WriteFile(file, &fh, sizeof(fh), &written, NULL) && WriteFile(file, &ih, sizeof(ih), &written, NULL))
        {
            for (y = 0; y < height; y++)
            {
                if (!WriteFile(file, line, row, &written, NULL))
                    break;
            }
            if (y == height)
                result = 0;
        }
        CloseHandle(file);
    }
    HeapFree(GetProcessHeap(), 0, line);
    return result;
}

static int FileExists(const wchar_t *path)
{
    return path != NULL && GetFileAttributesW(path) != INVALID_FILE_ATTRIBUTES;
}

/* A blank A4 page (210 x 297 mm) at dpi. */
static int WriteBlankA4(const wchar_t *path, int dpi)
{
    return WriteBlankBmp(path, (int)(210 * dpi / 25.4 + 0.5), (int)(297 * dpi / 25.4 + 0.5));
}

/* ---- RenderPDF.dll: one PDF is loaded at a time ---- */

static int pdfLoaded = 0;

int API LoadRipPdf(const wchar_t *pdfPath)
{
    pdfLoaded = FileExists(pdfPath);
    return pdfLoaded ? 0 : -1;
}

int API RenderPdfByPage(const wchar_t *imgPath, int dpi, int pageNum)
{
    if (!pdfLoaded)
        return -1;
    return WriteBlankA4(imgPath, dpi);
}

int API FreeRipPdf(void)
{
    pdfLoaded = 0;
    return 0;
}

/* ---- CebxtoPngDllImg.dll: one document is open at a time ---- */

static int cebxOpen = 0;

int API CebxInitial(const wchar_t *inFilename)
{
    cebxOpen = FileExists(inFilename);
    return cebxOpen ? 0 : -1;
}

int API CebxRender(int pageIndex, int outDpi, const wchar_t *outFilename)
{
    if (!cebxOpen)
        return -1;
    return WriteBlankA4(outFilename, outDpi);
}

/* A length in document units (mm) to pixels at dpi, scaled, written as text. */
int API CebxDocUnit2Pixel(double sizeIn, int dpi, double scale, wchar_t *sizeOut)
{
    wsprintfW(sizeOut, L"%d", (int)(sizeIn * dpi / 25.4 * scale + 0.5));
    return 0;
}

/* The document has no exfc: the caller's "no exfc" is handed back. */
int API CebxGetExfc(wchar_t *outExfcFilename, int length)
{
    if (!cebxOpen)
        return -1;
    if (length < 8)
        return -2;
    lstrcpyW(outExfcFilename, L"no exfc");
    return 0;
}

int API CebxDestroy(void)
{
    cebxOpen = 0;
    return 0;
}

/* An empty document file at cebxPath. */
int API GenEmptyCebxWithExfc(int pixelWidth, int pixelHeight, int dpi, const wchar_t *exfcPath, const wchar_t *cebxPath)
{
    HANDLE file = CreateFileW(cebxPath, GENERIC_WRITE, 0, NULL, CREATE_ALWAYS, FILE_ATTRIBUTE_NORMAL, NULL);
    if (file == INVALID_HANDLE_VALUE)
        return -1;
    CloseHandle(file);
    return 0;
}

/* ---- WrapEndecode.dll: the data stays as it is ---- */

int API ResDecode(const wchar_t *fileName)
{
    return FileExists(fileName) ? 0 : -1;
}

int API ResEncode(const wchar_t *fileName)
{
    return FileExists(fileName) ? 0 : -1;
}

int API TxtDecode(const wchar_t *inFilename, const wchar_t *outFilename, const wchar_t *key)
{
    return CopyFileW(inFilename, outFilename, FALSE) ? 0 : -1;
}

int API TxtEncode(const wchar_t *inFilename, const wchar_t *outFilename, const wchar_t *key)
{
    return CopyFileW(inFilename, outFilename, FALSE) ? 0 : -1;
}

/* ---- FFmpegWrapper.dll: the first frame is a blank 640 x 360 image ---- */

int API GenMp4Image(const wchar_t *inFilename, const wchar_t *outFilename)
{
    if (!FileExists(inFilename))
        return -1;
    return WriteBlankBmp(outFilename, 640, 360);
}

/* ---- ConvertPostMsg.dll ---- */

/*
 * Sends sParam (UTF-16, no terminator) to the top-level window titled szWindowName with
 * message msgNum (WM_COPYDATA) and dParam as wParam; returns the window's answer (1 when it
 * took the message), 0 when no such window exists.
 */
int API PostMsgConvert(const wchar_t *szWindowName, int msgNum, int dParam, const wchar_t *sParam)
{
    COPYDATASTRUCT data;
    HWND hwnd = FindWindowW(NULL, szWindowName);
    if (hwnd == NULL)
        return 0;
    data.dwData = 0;
    data.cbData = (DWORD)(lstrlenW(sParam) * sizeof(wchar_t));
    data.lpData = (PVOID)sParam;
    return (int)SendMessageW(hwnd, (UINT)msgNum, (WPARAM)dParam, (LPARAM)&data);
}

/* ---- PCViewerDLLWrapper.dll: nothing to optimise ---- */

int API Optimize3D(const wchar_t *inFilename)
{
    return 0;
}
