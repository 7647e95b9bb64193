/* 替身：Mono 下代替 Windows kernel32 的 INI 配置函数 WritePrivateProfileString 与 GetPrivateProfileString，读写普通的 INI 文件。 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* 读入整个文件，文件不存在时为空 */
static char *load(const char *path, long *len)
{
    FILE *f = fopen(path, "rb");
    char *buf;
    *len = 0;
    if (!f)
        return calloc(1, 1);
    fseek(f, 0, SEEK_END);
    *len = ftell(f);
    rewind(f);
    buf = malloc(*len + 1);
    *len = (long)fread(buf, 1, *len, f);
    buf[*len] = 0;
    fclose(f);
    return buf;
}

/* 去掉 [*s,*e) 两端空白 */
static void trim(const char *buf, long *s, long *e)
{
    while (*s < *e && isspace((unsigned char)buf[*s]))
        (*s)++;
    while (*e > *s && isspace((unsigned char)buf[*e - 1]))
        (*e)--;
}

/* [s,e) 去空白后是否等于 name（不分大小写） */
static int same(const char *buf, long s, long e, const char *name)
{
    trim(buf, &s, &e);
    return (size_t)(e - s) == strlen(name) && strncasecmp(buf + s, name, e - s) == 0;
}

/* 查找节中的键：找到时返回 1，[*ls,*le) 为该行，*vs 为值的开始；*end 为节内最后一个非空行之后，节不存在时为 -1 */
static int find(const char *buf, long len, const char *section, const char *key, long *end, long *ls, long *le, long *vs)
{
    long p = 0, q, l, c;
    int in = 0;
    *end = -1;
    for (; p < len; p = q < len ? q + 1 : len)
    {
        char *nl = memchr(buf + p, '\n', len - p);
        q = nl ? nl - buf : len;
        for (l = p; l < q && isspace((unsigned char)buf[l]); l++)
            ;
        if (l < q && buf[l] == '[')
        {
            for (c = l; c < q && buf[c] != ']'; c++)
                ;
            in = c < q && same(buf, l + 1, c, section);
        }
        else if (!in || l == q)
        {
            continue;
        }
        else
        {
            for (c = l; c < q && buf[c] != '='; c++)
                ;
            if (c < q && same(buf, l, c, key))
            {
                *ls = p;
                *le = q;
                *vs = c + 1;
                return 1;
            }
        }
        if (in)
            *end = q < len ? q + 1 : len;
    }
    return 0;
}

long WritePrivateProfileString(const char *section, const char *key, const char *value, const char *path)
{
    long len, end, ls = 0, le = 0, vs;
    char *buf = load(path, &len);
    int found = find(buf, len, section, key, &end, &ls, &le, &vs);
    long from = found ? ls : end >= 0 ? end : len, to = found ? le : from;
    const char *sep = from > 0 && buf[from - 1] != '\n' ? "\n" : "";
    FILE *f = fopen(path, "wb");
    if (!f)
    {
        free(buf);
        return 0;
    }
    fwrite(buf, 1, from, f);
    if (!found && end < 0)
        fprintf(f, "%s[%s]\n", sep, section), sep = "";
    fprintf(f, "%s%s=%s%s", sep, key, value, found ? "" : "\n");
    fwrite(buf + to, 1, len - to, f);
    free(buf);
    return fclose(f) == 0;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *ret, int size, const char *path)
{
    long len, end, ls, le, vs, n;
    char *buf = load(path, &len);
    const char *s = def ? def : "";
    if (find(buf, len, section, key, &end, &ls, &le, &vs))
    {
        trim(buf, &vs, &le);
        s = buf + vs;
        n = le - vs;
    }
    else
    {
        n = (long)strlen(s);
    }
    if (n > size - 1)
        n = size > 0 ? size - 1 : 0;
    if (size > 0)
    {
        memcpy(ret, s, n);
        ret[n] = 0;
    }
    free(buf);
    return (int)n;
}
