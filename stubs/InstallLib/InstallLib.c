/* Stand-in for InstallLib.dll (the program's installer library): only EncryptString and DecryptString,
   which EPString calls. A reversible cipher of our own: each byte is mixed with a key-seeded
   xorshift stream and the previous cipher byte, and written as two hex digits. The output of
   EncryptString is exactly twice as long as its input, within the buffer EPString gives. */
#include <stdint.h>
#include <string.h>

static uint32_t seed(const char *key)
{
	uint32_t h = 2166136261u;
	for (; *key; key++)
		h = (h ^ (unsigned char)*key) * 16777619u;
	return h ? h : 1;
}

static unsigned char next(uint32_t *s)
{
	*s ^= *s << 13;
	*s ^= *s >> 17;
	*s ^= *s << 5;
	return (unsigned char)(*s >> 24);
}

void EncryptString(const char *key, const char *src, char *enc)
{
	static const char hex[] = "0123456789ABCDEF";
	uint32_t s = seed(key);
	unsigned char prev = (unsigned char)s;
	size_t i, n = strlen(src);
	for (i = 0; i < n; i++) {
		unsigned char c = (unsigned char)src[i] ^ next(&s) ^ prev;
		prev = c;
		enc[2 * i] = hex[c >> 4];
		enc[2 * i + 1] = hex[c & 15];
	}
	enc[2 * n] = 0;
}

static int digit(char c)
{
	if (c >= '0' && c <= '9') return c - '0';
	if (c >= 'A' && c <= 'F') return c - 'A' + 10;
	if (c >= 'a' && c <= 'f') return c - 'a' + 10;
	return -1;
}

/* Text that is not the hex of EncryptString decrypts to the empty string. */
void DecryptString(const char *key, const char *src, char *dec)
{
	uint32_t s = seed(key);
	unsigned char prev = (unsigned char)s;
	size_t i, n = strlen(src) / 2;
	for (i = 0; i < n; i++) {
		int hi = digit(src[2 * i]), lo = digit(src[2 * i + 1]);
		if (hi < 0 || lo < 0) {
			n = 0;
			break;
		}
		unsigned char c = (unsigned char)(hi << 4 | lo);
		dec[i] = (char)(c ^ next(&s) ^ prev);
		prev = c;
	}
	dec[n] = 0;
}
