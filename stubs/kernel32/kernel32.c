/* Stand-in for the Windows kernel32.dll: only GetWindowsDirectory, which clsPathUtil and clsCSPOP
   (035_CyvoLix) declare. Their callers use the Windows folder as the last writable place for mail
   temp files and attachments (clsCSPOP.getTmpFilePath, verifyAttachPath, POP_Init's "<windir>\temp"),
   so the folder given is a writable one of this machine: $HOME, else /tmp. As the Windows call does,
   it returns the length copied (without the NUL), or the size needed (with the NUL) when the buffer
   is too small. */
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

unsigned int GetWindowsDirectory(char *buffer, unsigned int size)
{
	const char *dir = getenv("HOME");
	struct stat st;
	size_t len;

	if (!dir || dir[0] != '/' || stat(dir, &st) || !S_ISDIR(st.st_mode) || access(dir, W_OK))
		dir = "/tmp";
	len = strlen(dir);
	if (!buffer || len + 1 > size)
		return (unsigned int)(len + 1);
	memcpy(buffer, dir, len + 1);
	return (unsigned int)len;
}

/* GetTempPath, declared by the Word performers (016, 018): the folder for temporary files, with its
   separator at the end as Windows gives it: $TMPDIR, else /tmp. Returns the length copied
   (without the NUL), or the size needed when the buffer is too small. */
unsigned int GetTempPath(unsigned int size, char *buffer)
{
	const char *dir = getenv("TMPDIR");
	size_t len;

	if (!dir || dir[0] != '/')
		dir = "/tmp";
	len = strlen(dir);
	if (dir[len - 1] == '/')
		len--;
	if (!buffer || len + 2 > size)
		return (unsigned int)(len + 2);
	memcpy(buffer, dir, len);
	buffer[len] = '/';
	buffer[len + 1] = 0;
	return (unsigned int)(len + 1);
}
