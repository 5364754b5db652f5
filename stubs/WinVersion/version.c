/* Stand-in for the Windows version API (version.dll) where Windows is not: reads the version
 * resource (RT_VERSION) of a PE file and looks values up in it, for GetFileVersionInfoSizeW,
 * GetFileVersionInfoW and VerQueryValueW. Built as libversion.so, which Mono loads for "version.dll". */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static uint16_t rd16(const unsigned char *p) { return (uint16_t)(p[0] | (p[1] << 8)); }
static uint32_t rd32(const unsigned char *p) { return (uint32_t)(p[0] | (p[1] << 8) | (p[2] << 16) | ((uint32_t)p[3] << 24)); }

/* UTF-16 file name to UTF-8. */
static void to_utf8(const uint16_t *w, char *out, size_t max)
{
    size_t n = 0;
    for (; *w && n + 4 < max; w++) {
        uint32_t c = *w;
        if (c >= 0xD800 && c < 0xDC00 && w[1] >= 0xDC00 && w[1] < 0xE000) {
            c = 0x10000 + ((c - 0xD800) << 10) + (w[1] - 0xDC00);
            w++;
        }
        if (c < 0x80) out[n++] = (char)c;
        else if (c < 0x800) { out[n++] = (char)(0xC0 | (c >> 6)); out[n++] = (char)(0x80 | (c & 0x3F)); }
        else if (c < 0x10000) { out[n++] = (char)(0xE0 | (c >> 12)); out[n++] = (char)(0x80 | ((c >> 6) & 0x3F)); out[n++] = (char)(0x80 | (c & 0x3F)); }
        else { out[n++] = (char)(0xF0 | (c >> 18)); out[n++] = (char)(0x80 | ((c >> 12) & 0x3F)); out[n++] = (char)(0x80 | ((c >> 6) & 0x3F)); out[n++] = (char)(0x80 | (c & 0x3F)); }
    }
    out[n] = 0;
}

/* Finds the version resource of the file; returns a malloc'd copy of the file and sets res and size. */
static unsigned char *find_version(const uint16_t *name, const unsigned char **res, uint32_t *size)
{
    char path[4096];
    to_utf8(name, path, sizeof path);
    FILE *f = fopen(path, "rb");
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    long len = ftell(f);
    fseek(f, 0, SEEK_SET);
    unsigned char *img = malloc(len > 0 ? (size_t)len : 1);
    if (!img || fread(img, 1, (size_t)len, f) != (size_t)len) { fclose(f); free(img); return NULL; }
    fclose(f);

#define IN(off, n) ((off) >= 0 && (long)(off) + (long)(n) <= len)
    long pe = IN(0x3c, 4) ? (long)rd32(img + 0x3c) : -1;
    if (!IN(pe, 24) || rd32(img + pe) != 0x00004550) goto fail;
    unsigned sections = rd16(img + pe + 6), optSize = rd16(img + pe + 20);
    long opt = pe + 24;
    if (!IN(opt, 2)) goto fail;
    long dd = opt + (rd16(img + opt) == 0x20b ? 112 : 96);
    if (!IN(dd + 16, 8)) goto fail;
    uint32_t resRva = rd32(img + dd + 16);
    long sect = opt + optSize, resOff = -1;
    for (unsigned i = 0; i < sections && IN(sect + 40 * i, 40); i++) {
        const unsigned char *s = img + sect + 40 * i;
        uint32_t va = rd32(s + 12), vsize = rd32(s + 8) ? rd32(s + 8) : rd32(s + 16);
        if (resRva >= va && resRva < va + vsize) { resOff = (long)rd32(s + 20) + (resRva - va); break; }
    }
    if (resOff < 0) goto fail;

    /* Type RT_VERSION (16), then the first name, then the first language. */
    long dir = resOff;
    for (int level = 0; level < 3; level++) {
        if (!IN(dir, 16)) goto fail;
        unsigned count = rd16(img + dir + 12) + rd16(img + dir + 14);
        long entry = -1;
        for (unsigned i = 0; i < count && IN(dir + 16 + 8 * i, 8); i++) {
            const unsigned char *e = img + dir + 16 + 8 * i;
            if (level > 0 || rd32(e) == 16) { entry = (long)rd32(e + 4); break; }
        }
        if (entry < 0) goto fail;
        if (level < 2) {
            if (!(entry & 0x80000000L)) goto fail;
            dir = resOff + (entry & 0x7FFFFFFFL);
        } else {
            long data = resOff + entry;
            if (!IN(data, 8)) goto fail;
            uint32_t rva = rd32(img + data), sz = rd32(img + data + 4);
            long off = resOff + ((long)rva - (long)resRva);
            if (!IN(off, sz)) goto fail;
            *res = img + off;
            *size = sz;
            return img;
        }
    }
fail:
    free(img);
    return NULL;
#undef IN
}

int GetFileVersionInfoSizeW(const uint16_t *name, int *handle)
{
    const unsigned char *res; uint32_t size;
    unsigned char *img = find_version(name, &res, &size);
    if (handle) *handle = 0;
    if (!img) return 0;
    free(img);
    return (int)size;
}

int GetFileVersionInfoW(const uint16_t *name, int handle, int size, void *data)
{
    const unsigned char *res; uint32_t resSize;
    unsigned char *img = find_version(name, &res, &resSize);
    (void)handle;
    if (!img || size <= 0) { free(img); return 0; }
    memcpy(data, res, resSize < (uint32_t)size ? resSize : (uint32_t)size);
    free(img);
    return 1;
}

/* Compares a UTF-16 key with one path part, ignoring ASCII case. */
static int key_is(const unsigned char *key, const uint16_t *part, size_t n)
{
    for (size_t i = 0; i < n; i++) {
        uint16_t a = rd16(key + 2 * i), b = part[i];
        if (a >= 'a' && a <= 'z') a -= 32;
        if (b >= 'a' && b <= 'z') b -= 32;
        if (a != b) return 0;
    }
    return rd16(key + 2 * n) == 0;
}

/* Node layout: wLength, wValueLength, wType, key, padding, value, padding, children. */
static uint32_t value_at(const unsigned char *block, uint32_t node)
{
    uint32_t p = node + 6;
    while (rd16(block + p)) p += 2;
    return (p + 2 + 3) & ~3u;
}

int VerQueryValueW(const void *pBlock, const uint16_t *sub, void **value, unsigned *len)
{
    const unsigned char *block = pBlock;
    uint32_t node = 0;
    while (*sub) {
        while (*sub == '\\') sub++;
        if (!*sub) break;
        size_t n = 0;
        while (sub[n] && sub[n] != '\\') n++;
        uint32_t end = node + rd16(block + node), v = value_at(block, node);
        uint32_t vbytes = rd16(block + node + 2) * (rd16(block + node + 4) == 1 ? 2u : 1u);
        uint32_t child = (v + vbytes + 3) & ~3u, found = 0;
        while (child + 6 <= end && rd16(block + child)) {
            if (key_is(block + child + 6, sub, n)) { found = 1; break; }
            child = (child + rd16(block + child) + 3) & ~3u;
        }
        if (!found) return 0;
        node = child;
        sub += n;
    }
    *value = (void *)(block + value_at(block, node));
    *len = rd16(block + node + 2);
    return 1;
}
