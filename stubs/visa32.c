/* Stand-in for the VISA library (visa32.dll) and the instruments behind it, which this machine
 * lacks. It has only the five functions that Module imports. The instruments present are the
 * non-blank lines of the file that VISA_RESOURCES names, else of visa-resources.txt in the working
 * directory, read afresh at each find. */
#include <ctype.h>
#include <regex.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define VI_SUCCESS 0
#define VI_ERROR_INV_OBJECT ((int)0xBFFF000E)
#define VI_ERROR_INV_EXPR ((int)0xBFFF0010)
#define VI_ERROR_RSRC_NFOUND ((int)0xBFFF0011)
#define VI_WARN_UNKNOWN_STATUS 0x3FFF0085

/* A session (owner 0) or a find list of session owner; handle n is objects[n - 1], never reused. */
typedef struct {
    int open;
    unsigned owner;
    char **names;
    unsigned count, next;
} Object;

static Object *objects;
static unsigned handles;

static unsigned add(unsigned owner, char **names, unsigned count) {
    objects = realloc(objects, ++handles * sizeof *objects);
    objects[handles - 1] = (Object){1, owner, names, count, 1};
    return handles;
}

static Object *get(unsigned handle) {
    return handle && handle <= handles && objects[handle - 1].open ? &objects[handle - 1] : NULL;
}

static void release(Object *object) {
    for (unsigned i = 0; i < object->count; i++) free(object->names[i]);
    free(object->names);
    object->open = 0;
}

/* Turns a VISA expression into a POSIX extended one that must match the whole name. */
static int compile(regex_t *re, const char *expr) {
    char *pattern = malloc(2 * strlen(expr) + 5), *p = pattern;
    int bracket = 0, result;
    p += sprintf(p, "^(");
    for (; *expr; expr++) {
        if (bracket) bracket = *expr != ']';
        else if (*expr == '[') bracket = 1;
        else if (*expr == '?') { *p++ = '.'; continue; }
        else if (*expr == '\\' && expr[1]) {
            expr++;
            if (strchr(".[]()*+?{}|^$\\", *expr)) *p++ = '\\';
        }
        else if (strchr(".^${}", *expr)) *p++ = '\\';
        *p++ = *expr;
    }
    strcpy(p, ")$");
    result = regcomp(re, pattern, REG_EXTENDED | REG_ICASE | REG_NOSUB);
    free(pattern);
    return result;
}

int viOpenDefaultRM(unsigned *session) {
    *session = add(0, NULL, 0);
    return VI_SUCCESS;
}

int viFindRsrc(unsigned sesn, const char *expr, unsigned *findList, unsigned *retcnt, char *instrDesc) {
    Object *session = get(sesn);
    const char *path = getenv("VISA_RESOURCES");
    char *line = NULL, **names = NULL;
    size_t size = 0;
    unsigned count = 0;
    regex_t re;
    if (!session || session->owner) return VI_ERROR_INV_OBJECT;
    if (compile(&re, expr)) return VI_ERROR_INV_EXPR;
    FILE *file = fopen(path ? path : "visa-resources.txt", "r");
    while (file && getline(&line, &size, file) >= 0) {
        char *name = line, *end = line + strlen(line);
        while (isspace((unsigned char)*name)) name++;
        while (end > name && isspace((unsigned char)end[-1])) *--end = 0;
        if (*name && !regexec(&re, name, 0, NULL, 0)) {
            names = realloc(names, (count + 1) * sizeof *names);
            names[count++] = strdup(name);
        }
    }
    if (file) fclose(file);
    free(line);
    regfree(&re);
    *retcnt = count;
    if (!count) return VI_ERROR_RSRC_NFOUND;
    snprintf(instrDesc, 256, "%s", names[0]);
    *findList = add(sesn, names, count);
    return VI_SUCCESS;
}

int viFindNext(unsigned findList, char *desc) {
    Object *list = get(findList);
    if (!list || !list->owner) return VI_ERROR_INV_OBJECT;
    if (list->next >= list->count) return VI_ERROR_RSRC_NFOUND;
    snprintf(desc, 256, "%s", list->names[list->next++]);
    return VI_SUCCESS;
}

int viClose(unsigned sesn) {
    Object *object = get(sesn);
    if (!object) return VI_ERROR_INV_OBJECT;
    if (!object->owner)
        for (unsigned i = 0; i < handles; i++)
            if (objects[i].open && objects[i].owner == sesn) release(&objects[i]);
    release(object);
    return VI_SUCCESS;
}

int viStatusDesc(unsigned sesn, int status, char *desc) {
    const char *text =
        status == VI_SUCCESS ? "Success." :
        status == VI_ERROR_INV_OBJECT ? "No open session or find list has this handle." :
        status == VI_ERROR_INV_EXPR ? "The search expression is not valid." :
        status == VI_ERROR_RSRC_NFOUND ? "No resource matches the expression, or none is left." : NULL;
    if (text) {
        snprintf(desc, 256, "%s", text);
        return VI_SUCCESS;
    }
    snprintf(desc, 256, "Unknown status 0x%08X.", (unsigned)status);
    return VI_WARN_UNKNOWN_STATUS;
}
