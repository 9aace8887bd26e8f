#!/bin/sh
# Builds the native stand-ins (stubs.c) as 32-bit Windows DLLs into stubs/native/bin, one DLL per
# library the code imports, each exporting exactly the names its DllImports ask for.
# Needs Debian's gcc-mingw-w64-i686.
set -e
cd "$(dirname "$0")"
CC=${CC:-i686-w64-mingw32-gcc}
mkdir -p bin
$CC -O2 -Wall -Wno-unused-parameter -c stubs.c -o bin/stubs.o

# dll NAME EXPORT=SYMBOL...  (SYMBOL is the stdcall name stubs.c defines)
dll() {
    name=$1
    shift
    {
        echo "LIBRARY $name.dll"
        echo "EXPORTS"
        for e in "$@"; do echo "    $e"; done
    } > "bin/$name.def"
    $CC -shared -s -o "bin/$name.dll" bin/stubs.o "bin/$name.def"
    rm -f "bin/$name.def"
}

dll RenderPDF _LoadRipPdf@4=LoadRipPdf@4 _RenderPdfByPage@12=RenderPdfByPage@12 _FreeRipPdf@0=FreeRipPdf@0
dll CebxtoPngDllImg CebxInitial=CebxInitial@4 CebxRender=CebxRender@12 CebxDocUnit2Pixel=CebxDocUnit2Pixel@24 \
    CebxGetExfc=CebxGetExfc@8 CebxDestroy=CebxDestroy@0 _GenEmptyCebxWithExfc@20=GenEmptyCebxWithExfc@20
dll WrapEndecode _ResDecode@4=ResDecode@4 _ResEncode@4=ResEncode@4 _TxtDecode@12=TxtDecode@12 _TxtEncode@12=TxtEncode@12
dll FFmpegWrapper _GenMp4Image@8=GenMp4Image@8
dll ConvertPostMsg _PostMsgConvert@16=PostMsgConvert@16
dll PCViewerDLLWrapper _Optimize3D@4=Optimize3D@4
rm -f bin/stubs.o
