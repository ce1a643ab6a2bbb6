/*
 * STAND-IN, not the real thing: this library stands in for the vendor's native Landerex.dll and
 * for the AP-415AN access points it talks to. It keeps a few simulated access points in memory,
 * loaded from landerex-devices.txt, answers each call of the program from that state and posts
 * the replies as window messages through Mono's XplatUI.PostMessage.
 * Contract: shared/landerex-standin.md. Build: make -C stubs/landerex.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <pthread.h>
#include <stddef.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <mono/jit/jit.h>
#include <mono/metadata/assembly.h>
#include <mono/metadata/object.h>
#include <mono/metadata/threads.h>

#define TRUE 1
#define FALSE 0
#define MAXDEV 8
#define MAXITEM 64
#define MAXSOCK 256
#define ITEMLEN 256
#define BCAST 0xFFFFFFFFu
#define DOWN_MS 1000   /* a restarted device is unreachable this long */

/* reply codes */
enum { CMD_ANNOUNCE = 0x01, CMD_SET = 0x04, CMD_CONTROL = 0x05,
       RSP_GET = 0x13, RSP_SET = 0x14, RSP_CONTROL = 0x15, RSP_AUTH = 0x16 };
enum { EV_PROGRESS = 1, EV_TCP_CONNECTED = 2, EV_TCP_TIMEOUT = 4 };
enum { ERR_INVALID_PARAM = 0x0103, ERR_PERMISSION_DENIED = 0x0203 };
enum { CFG_UNKNOWN = 0x0101, CFG_INVALID_VALUE = 0x0201, CFG_INVALID_PASSWORD = 0x0302 };
enum { TAGERR_INVALID_FILE = 0x0304, TAGERR_INVALID_PRODUCT = 0x0305 };
enum { CT_NUMBER = 1, CT_STRING = 2, CT_PASSWORD = 3, CT_IPV4 = 4, CT_ENUM = 7, CT_LIST = 8 };

/* tags (24-bit ids) and config ids */
#define TAG_SYSINFO 0x101202u
#define TAG_DIP 0x208401u
#define TAG_CONN 0xE02401u
#define TAG_SYSCTL 0x104001u
#define TAG_FIRMWARE 0x104002u
#define TAG_SYSCFG 0x103C01u
#define TAG_IPCFG 0x302C01u
#define TAG_WLCFG 0xE02C02u
#define ID_HOSTNAME 0x010101u   /* in TAG_SYSCFG */
#define ID_PASSWORD 0x020101u   /* in TAG_SYSCFG */
#define ID_DHCP 0x010101u       /* in TAG_IPCFG */
#define ID_IPADDR 0x010201u     /* in TAG_IPCFG */
#define ID_NETMASK 0x010301u    /* in TAG_IPCFG */
#define ID_WDSGROUP 0x010101u   /* in TAG_WLCFG */
#define ID_RSSI 0x010301u       /* in TAG_WLCFG */

#pragma pack(push, 1)
typedef struct { void *hSock; uint32_t dwIp; uint8_t bHostId[6]; uint16_t wVid, wHash; uint8_t bSlot, bCmd;
                 uint8_t bCmdPrm[2]; uint32_t dwDataSize; void *pData; uint32_t dwOption; } RespData;     /* 42 */
typedef struct { void *hSock; uint32_t dwIp; uint8_t bHostId[6]; uint8_t bCmd; float fValue; } EventData; /* 23 */
typedef struct { uint32_t dwTagsData, dwCapability, dwTagsDataSize; void *pTagsData; } TagsData;          /* 20 */
typedef struct { uint32_t dwTagsData, dwCapability, dwTagsDataSize; uint16_t wTagsErrCode; void *pData; } CtrlResp; /* 22 */
typedef struct { uint32_t dwTagsData; uint16_t wTagsErrCode, wErrCnt; void *pData; } SetResp;             /* 16 */
typedef struct { uint8_t bConfId[6]; uint16_t wCfgErrCode; } ConfResult;                                  /* 8 */
typedef struct { uint32_t tag; uint32_t cat; uint8_t catUse; char name[130]; uint32_t ver; uint8_t verUse;
                 char firm[130], company[130], host[130], country[6]; } SysInfoMac;                     /* 540 */
typedef struct { uint32_t tag; uint8_t bits, bitsUse; uint8_t value[8]; } IfDipBst;                      /* 14 */
typedef struct { uint32_t tag; uint8_t hop, hopUse; uint8_t parent[6]; uint8_t parentUse; char wds[4]; } MrtConnSt; /* 17 */
typedef struct { uint32_t tag, count; void *list; } CommonList;                                          /* 16 */
typedef struct { uint8_t confId[6]; uint16_t len; void *data; } ConfigData;                              /* 16 */
typedef struct { uint8_t confId[6]; uint16_t type; uint8_t opt, res; uint16_t len; uint8_t u[10]; } ContextData; /* 22 */
#pragma pack(pop)
_Static_assert(sizeof(RespData) == 42 && sizeof(EventData) == 23 && sizeof(TagsData) == 20 && sizeof(CtrlResp) == 22
               && sizeof(SetResp) == 16 && sizeof(ConfResult) == 8 && sizeof(SysInfoMac) == 540 && sizeof(IfDipBst) == 14
               && sizeof(MrtConnSt) == 17 && sizeof(CommonList) == 16 && sizeof(ConfigData) == 16
               && sizeof(ContextData) == 22, "layouts of landerex-standin.md section 2");

typedef struct {          /* one config value (ctx = 0) or one context/range entry (ctx = 1) */
    int ctx; uint32_t tag, id; uint16_t type, cnt, len; uint8_t data[ITEMLEN];
} Item;

typedef struct {
    uint8_t mac[6], parent[6]; uint32_t ip, mask, ver; int dip, hop, nitem;
    char product[65], firm[65], company[65], country[3];
    Item item[MAXITEM];
} Device;

typedef struct { int used, tcp; void *handle, *hwnd; uint32_t msgId, notifyId, peer; } Sock;

typedef struct Job {      /* one message waiting to be posted; also owns the reply memory */
    struct Job *next; struct timespec due; void *handle; int event; uintptr_t wparam;
    void *lparam; void *mem[64]; int nmem;
} Job;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t wake = PTHREAD_COND_INITIALIZER;
static Device dev[MAXDEV], factory[MAXDEV];
static int ndev;
static struct timespec down_until[MAXDEV];
static Sock sock[MAXSOCK];
static uintptr_t next_handle = 0x4C00;
static uint16_t vid;
static Job *queue, *done;  /* pending posts (by due time); posted ones, freed after a while */
static int worker_started;

/* ---------------------------------------------------------------- small helpers */

static struct timespec now_plus(int ms)
{
    struct timespec t; clock_gettime(CLOCK_MONOTONIC, &t);
    t.tv_sec += ms / 1000; t.tv_nsec += (long)(ms % 1000) * 1000000L;
    if (t.tv_nsec >= 1000000000L) { t.tv_sec++; t.tv_nsec -= 1000000000L; }
    return t;
}
static int before(struct timespec a, struct timespec b)
{ return a.tv_sec < b.tv_sec || (a.tv_sec == b.tv_sec && a.tv_nsec < b.tv_nsec); }

static uint32_t be32(const uint8_t *p) { return (uint32_t)p[0] << 24 | p[1] << 16 | p[2] << 8 | p[3]; }
static void put32(uint8_t *p, uint32_t v) { p[0] = v >> 24; p[1] = v >> 16; p[2] = v >> 8; p[3] = v; }

static void utf16_to_utf8(const uint16_t *s, char *out, size_t n)
{
    size_t o = 0;
    for (; s && *s && o + 4 < n; s++) {
        uint32_t c = *s;
        if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000) { c = 0x10000 + ((c - 0xD800) << 10) + (s[1] - 0xDC00); s++; }
        if (c < 0x80) out[o++] = c;
        else if (c < 0x800) { out[o++] = 0xC0 | c >> 6; out[o++] = 0x80 | (c & 63); }
        else if (c < 0x10000) { out[o++] = 0xE0 | c >> 12; out[o++] = 0x80 | (c >> 6 & 63); out[o++] = 0x80 | (c & 63); }
        else { out[o++] = 0xF0 | c >> 18; out[o++] = 0x80 | (c >> 12 & 63); out[o++] = 0x80 | (c >> 6 & 63); out[o++] = 0x80 | (c & 63); }
    }
    out[o] = 0;
}

static void confid_bytes(uint32_t id, uint8_t *b) { b[0] = b[1] = b[2] = 0; b[3] = id >> 16; b[4] = id >> 8; b[5] = id; }

static Item *find_item(Device *d, int ctx, uint32_t tag, uint32_t id)
{
    for (int i = 0; i < d->nitem; i++)
        if (d->item[i].ctx == ctx && d->item[i].tag == tag && d->item[i].id == id) return &d->item[i];
    return NULL;
}

static const char *cfg_str(Device *d, uint32_t tag, uint32_t id)
{
    Item *it = find_item(d, 0, tag, id);
    return it ? (const char *)it->data : "";   /* stored with its NUL */
}

static uint32_t cfg_int(Device *d, uint32_t tag, uint32_t id, uint32_t dflt)
{
    Item *it = find_item(d, 0, tag, id);
    if (!it || it->len == 0) return dflt;
    return it->len >= 4 ? be32(it->data + it->len - 4) : it->data[0];
}

static void set_cfg(Device *d, uint32_t tag, uint32_t id, const uint8_t *data, int len)
{
    Item *it = find_item(d, 0, tag, id);
    if (!it) {
        if (d->nitem >= MAXITEM) return;
        it = &d->item[d->nitem++];
        memset(it, 0, sizeof *it); it->tag = tag; it->id = id;
    }
    if (len > ITEMLEN) len = ITEMLEN;
    memcpy(it->data, data, len); it->len = len;
}

static void set_cfg_str(Device *d, uint32_t tag, uint32_t id, const char *s)
{ set_cfg(d, tag, id, (const uint8_t *)s, (int)strlen(s) + 1); }

/* Does a request to ip reach device i?  Broadcasts only when allowed (the search). */
static int targets(int i, uint32_t ip, int bcast_ok)
{
    Device *d = &dev[i];
    if (ip == d->ip) return 1;
    if (!bcast_ok) return 0;
    return ip == BCAST || ((ip & d->mask) == (d->ip & d->mask) && (ip | d->mask) == BCAST);
}
static int is_up(int i) { return !before(now_plus(0), down_until[i]); }
static int dev_by_ip(uint32_t ip) { for (int i = 0; i < ndev; i++) if (dev[i].ip == ip && is_up(i)) return i; return -1; }
static Sock *find_sock(void *h) { for (int i = 0; i < MAXSOCK; i++) if (sock[i].used && sock[i].handle == h) return &sock[i]; return NULL; }

/* ---------------------------------------------------------------- data file */

static int parse_mac(const char *s, uint8_t *m)
{
    unsigned v[6];
    if (sscanf(s, "%x:%x:%x:%x:%x:%x", &v[0], &v[1], &v[2], &v[3], &v[4], &v[5]) != 6) return 0;
    for (int i = 0; i < 6; i++) m[i] = v[i];
    return 1;
}
static int parse_ip(const char *s, uint32_t *ip)
{
    unsigned a, b, c, d;
    if (sscanf(s, "%u.%u.%u.%u", &a, &b, &c, &d) != 4 || a > 255 || b > 255 || c > 255 || d > 255) return 0;
    *ip = a << 24 | b << 16 | c << 8 | d;
    return 1;
}

/* "cfg TAG ID int|byte|ip|str VALUE" and "ctx TAG ID number|string|password|enum|ipv4|list ARGS" */
static int parse_item(Device *d, int ctx, char *rest)
{
    unsigned tag, id; char type[16]; int n = 0;
    if (sscanf(rest, "%x %x %15s %n", &tag, &id, type, &n) < 3) return 0;
    char *v = rest + n; uint8_t b[ITEMLEN]; int len = 0; long x, y; uint32_t ip;
    Item *it;
    if (!ctx) {
        if (!strcmp(type, "int")) { if (sscanf(v, "%li", &x) != 1) return 0; put32(b, (uint32_t)x); len = 4; }
        else if (!strcmp(type, "byte")) { if (sscanf(v, "%li", &x) != 1) return 0; b[0] = (uint8_t)x; len = 1; }
        else if (!strcmp(type, "ip")) { if (!parse_ip(v, &ip)) return 0; put32(b, ip); len = 4; }
        else if (!strcmp(type, "str")) { len = (int)strlen(v) + 1; if (len > ITEMLEN) return 0; memcpy(b, v, len); }
        else return 0;
        set_cfg(d, tag, id, b, len);
        return 1;
    }
    if (d->nitem >= MAXITEM) return 0;
    it = &d->item[d->nitem]; memset(it, 0, sizeof *it);
    it->ctx = 1; it->tag = tag; it->id = id;
    if (!strcmp(type, "number") || !strcmp(type, "string") || !strcmp(type, "password")) {
        if (sscanf(v, "%li %li", &x, &y) != 2) return 0;
        it->type = type[0] == 'n' ? CT_NUMBER : type[0] == 's' ? CT_STRING : CT_PASSWORD;
        if (it->type == CT_NUMBER) { memcpy(it->data, &(int32_t){(int32_t)x}, 4); memcpy(it->data + 4, &(int32_t){(int32_t)y}, 4); }
        else { uint16_t mn = (uint16_t)x, mx = (uint16_t)y; memcpy(it->data, &mn, 2); memcpy(it->data + 2, &mx, 2); }
        it->len = 8;
    } else if (!strcmp(type, "enum")) {
        uint64_t m = strtoull(v, NULL, 0); it->type = CT_ENUM; memcpy(it->data, &m, 8); it->len = 8;
    } else if (!strcmp(type, "ipv4")) {
        it->type = CT_IPV4;
    } else if (!strcmp(type, "list")) {   /* comma-separated, stored as NUL-terminated strings */
        it->type = CT_LIST;
        for (char *s = strtok(v, ", \t"); s; s = strtok(NULL, ", \t")) {
            int l = (int)strlen(s) + 1;
            if (it->len + l > ITEMLEN) return 0;
            memcpy(it->data + it->len, s, l); it->len += l; it->cnt++;
        }
        if (!it->cnt) return 0;
    } else return 0;
    d->nitem++;
    return 1;
}

static int parse_line(Device *d, char *key, char *v)
{
    if (!strcmp(key, "mac")) return parse_mac(v, d->mac);
    if (!strcmp(key, "parent")) return parse_mac(v, d->parent);
    if (!strcmp(key, "ip")) { if (!parse_ip(v, &d->ip)) return 0; uint8_t b[4]; put32(b, d->ip); set_cfg(d, TAG_IPCFG, ID_IPADDR, b, 4); return 1; }
    if (!strcmp(key, "host")) { set_cfg_str(d, TAG_SYSCFG, ID_HOSTNAME, v); return strlen(v) < 65; }
    if (!strcmp(key, "password")) { set_cfg_str(d, TAG_SYSCFG, ID_PASSWORD, v); return 1; }
    if (!strcmp(key, "wds")) { set_cfg_str(d, TAG_WLCFG, ID_WDSGROUP, v); return strlen(v) == 1; }
    if (!strcmp(key, "country")) { snprintf(d->country, sizeof d->country, "%s", v); return 1; }
    if (!strcmp(key, "product")) { snprintf(d->product, sizeof d->product, "%s", v); return 1; }
    if (!strcmp(key, "company")) { snprintf(d->company, sizeof d->company, "%s", v); return 1; }
    if (!strcmp(key, "firm")) { snprintf(d->firm, sizeof d->firm, "%s", v); return 1; }
    if (!strcmp(key, "version")) return parse_ip(v, &d->ver);   /* a.b.c.d */
    if (!strcmp(key, "dip")) { d->dip = (int)strtol(v, NULL, 0); return d->dip >= 0 && d->dip <= 15; }
    if (!strcmp(key, "hop")) { d->hop = (int)strtol(v, NULL, 0); return d->hop >= 0 && d->hop < 256; }
    if (!strcmp(key, "cfg")) return parse_item(d, 0, v);
    if (!strcmp(key, "ctx")) return parse_item(d, 1, v);
    return 0;
}

/* Lines before the first "device" line form a template that every device starts from. */
static int load_devices(void)
{
    char path[4096]; const char *env = getenv("LANDEREX_DEVICES");
    if (env && *env) snprintf(path, sizeof path, "%s", env);
    else {
        Dl_info info; char *slash;
        if (!dladdr((void *)load_devices, &info) || !info.dli_fname) return 0;
        snprintf(path, sizeof path, "%s", info.dli_fname);
        slash = strrchr(path, '/');
        if (slash) slash[1] = 0; else path[0] = 0;
        strncat(path, "landerex-devices.txt", sizeof path - strlen(path) - 1);
    }
    FILE *f = fopen(path, "r");
    if (!f) { fprintf(stderr, "libLanderex (stand-in): cannot read %s\n", path); return 0; }
    static Device tmpl;
    memset(&tmpl, 0, sizeof tmpl);
    Device *cur = &tmpl; char line[1024]; int lineno = 0, ok = 1;
    ndev = 0;
    while (fgets(line, sizeof line, f)) {
        lineno++;
        line[strcspn(line, "\r\n")] = 0;
        char *k = line + strspn(line, " \t");
        if (!*k || *k == '#') continue;
        char *v = k + strcspn(k, " \t");
        if (*v) *v++ = 0;
        v += strspn(v, " \t");
        if (!strcmp(k, "device")) {
            if (ndev == MAXDEV) { ok = 0; break; }
            cur = &dev[ndev++]; *cur = tmpl;
            continue;
        }
        if (!parse_line(cur, k, v)) { fprintf(stderr, "libLanderex (stand-in): %s:%d: bad line\n", path, lineno); ok = 0; }
    }
    fclose(f);
    for (int i = 0; i < ndev; i++) {
        static const uint8_t zero[6];
        if (!memcmp(dev[i].mac, zero, 6) || !dev[i].ip) {
            fprintf(stderr, "libLanderex (stand-in): %s: device %d needs mac and ip\n", path, i + 1);
            ok = 0;
        }
        dev[i].mask = cfg_int(&dev[i], TAG_IPCFG, ID_NETMASK, 0xFF000000u);
        factory[i] = dev[i];
        down_until[i] = now_plus(0);
    }
    return ok && ndev > 0;
}

/* ---------------------------------------------------------------- posting through Mono */

static MonoMethod *post_method(void)
{
    static MonoMethod *m;
    if (m) return m;
    MonoAssemblyName *an = mono_assembly_name_new("System.Windows.Forms");
    MonoAssembly *as = an ? mono_assembly_loaded(an) : NULL;
    if (an) mono_assembly_name_free(an);
    MonoClass *k = as ? mono_class_from_name(mono_assembly_get_image(as), "System.Windows.Forms", "XplatUI") : NULL;
    m = k ? mono_class_get_method_from_name(k, "PostMessage", 4) : NULL;
    if (!m) fprintf(stderr, "libLanderex (stand-in): XplatUI.PostMessage not found\n");
    return m;
}

static void free_job(Job *j)
{
    for (int i = 0; i < j->nmem; i++) free(j->mem[i]);
    free(j);
}

typedef struct { void *hwnd; int msg; uintptr_t wparam; void *lparam; } Post;

/* Posts one message. A short-lived thread does it: a thread that stays attached to Mono while it
   waits in native code can stall Mono's (hybrid) thread suspension, so the worker never attaches. */
static void *poster(void *arg)
{
    Post *p = arg;
    MonoThread *t = mono_thread_attach(mono_get_root_domain());
    MonoMethod *m = post_method();
    void *args[4] = { &p->hwnd, &p->msg, &p->wparam, &p->lparam };
    MonoObject *exc = NULL;
    if (m) mono_runtime_invoke(m, NULL, args, &exc);
    if (exc) fprintf(stderr, "libLanderex (stand-in): PostMessage raised an exception\n");
    mono_thread_detach(t);
    return NULL;
}

/* One worker thread hands the queued messages to poster threads, one after another, in due
   order. Posted jobs keep their memory for 60 s, long after the program copied the reply out. */
static void *worker(void *arg)
{
    (void)arg;
    pthread_mutex_lock(&lock);
    for (;;) {
        while (!queue) pthread_cond_wait(&wake, &lock);
        if (before(now_plus(0), queue->due)) {
            struct timespec rt; clock_gettime(CLOCK_REALTIME, &rt);
            struct timespec mt = now_plus(0), d = queue->due;
            long ms = (d.tv_sec - mt.tv_sec) * 1000 + (d.tv_nsec - mt.tv_nsec) / 1000000 + 1;
            rt.tv_sec += ms / 1000; rt.tv_nsec += (ms % 1000) * 1000000L;
            if (rt.tv_nsec >= 1000000000L) { rt.tv_sec++; rt.tv_nsec -= 1000000000L; }
            pthread_cond_timedwait(&wake, &lock, &rt);
            continue;
        }
        Job *j = queue; queue = j->next;
        Sock *s = find_sock(j->handle);
        Post p = { s ? s->hwnd : NULL, s ? (int)(j->event ? s->notifyId : s->msgId) : 0, j->wparam, j->lparam };
        j->next = done; done = j; j->due = now_plus(60000);
        for (Job **p = &done->next; *p;) {                 /* drop memory of old posts */
            if (before((*p)->due, now_plus(0))) { Job *o = *p; *p = o->next; free_job(o); }
            else p = &(*p)->next;
        }
        pthread_mutex_unlock(&lock);
        pthread_t t;                                  /* closed socket or no window: drop */
        if (p.hwnd && pthread_create(&t, NULL, poster, &p) == 0) pthread_join(t, NULL);
        pthread_mutex_lock(&lock);
    }
    return NULL;
}

/* Called with the lock held. */
static void enqueue(Job *j, int delay_ms)
{
    j->due = now_plus(delay_ms);
    Job **p = &queue;
    while (*p && !before(j->due, (*p)->due)) p = &(*p)->next;
    j->next = *p; *p = j;
    if (!worker_started) {
        pthread_t t; pthread_attr_t a;
        pthread_attr_init(&a); pthread_attr_setdetachstate(&a, PTHREAD_CREATE_DETACHED);
        if (pthread_create(&t, &a, worker, NULL) == 0) worker_started = 1;
        pthread_attr_destroy(&a);
    }
    pthread_cond_signal(&wake);
}

static void *jalloc(Job *j, size_t n)
{
    void *p = calloc(1, n ? n : 1);
    if (p && j->nmem < 64) j->mem[j->nmem++] = p;
    return p;
}

/* Adds the reply envelope to job j (a new job if j is NULL). */
static Job *new_reply(Job *j, void *h, int i, int cmd, uint32_t option, uint32_t count, void *data)
{
    if (!j) j = calloc(1, sizeof *j);
    RespData *r = jalloc(j, sizeof *r);
    r->hSock = h; r->dwIp = dev[i].ip; memcpy(r->bHostId, dev[i].mac, 6); r->wVid = vid;
    r->bCmd = cmd; r->dwDataSize = count; r->pData = data; r->dwOption = option;
    j->handle = h; j->lparam = r;
    return j;
}

static void post_reply(void *h, int i, int cmd, uint32_t option, int delay_ms)
{ enqueue(new_reply(NULL, h, i, cmd, option, 0, NULL), delay_ms); }

static void post_event(void *h, int i, uint32_t ip, int code, int cmd, float value, int delay_ms)
{
    Job *j = calloc(1, sizeof *j);
    EventData *e = jalloc(j, sizeof *e);
    e->hSock = h; e->dwIp = i >= 0 ? dev[i].ip : ip; if (i >= 0) memcpy(e->bHostId, dev[i].mac, 6);
    e->bCmd = cmd; e->fValue = value;
    j->handle = h; j->event = 1; j->wparam = code; j->lparam = e;
    enqueue(j, delay_ms);
}

/* ---------------------------------------------------------------- Get replies */

#define BLOB_MAGIC 0x4C445853u   /* "LDXS": a tag blob made by this stand-in */

/* Blob = magic, then: SysInfo/DIP/ConnStatus: the ready structure image;
   config (0xC00) or context (0xA00): u32 N, then N x {Item header up to its data, len bytes of data}. */
static void *tag_blob(Job *j, Device *d, uint32_t tagsData, uint32_t *size)
{
    uint32_t id24 = tagsData >> 8, n = 0;
    uint8_t *b, *p;
    if (id24 == TAG_SYSINFO) {
        SysInfoMac s; memset(&s, 0, sizeof s);
        s.tag = tagsData; s.cat = 8; s.catUse = 1; s.ver = d->ver; s.verUse = 1;
        snprintf(s.name, 65, "%s", d->product); snprintf(s.firm, 65, "%s", d->firm);
        snprintf(s.company, 65, "%s", d->company); snprintf(s.host, 65, "%s", cfg_str(d, TAG_SYSCFG, ID_HOSTNAME));
        memcpy(s.country, d->country, 3);
        *size = 4 + sizeof s; b = jalloc(j, *size); memcpy(b + 4, &s, sizeof s);
    } else if (id24 == TAG_DIP) {
        IfDipBst s; memset(&s, 0, sizeof s);
        s.tag = tagsData; s.bits = 4; s.bitsUse = 1; s.value[0] = (uint8_t)d->dip;
        *size = 4 + sizeof s; b = jalloc(j, *size); memcpy(b + 4, &s, sizeof s);
    } else if (id24 == TAG_CONN) {
        MrtConnSt s; memset(&s, 0, sizeof s);
        s.tag = tagsData; s.hop = d->hop; s.hopUse = 1; memcpy(s.parent, d->parent, 6); s.parentUse = 1;
        snprintf(s.wds, 2, "%s", cfg_str(d, TAG_WLCFG, ID_WDSGROUP));
        *size = 4 + sizeof s; b = jalloc(j, *size); memcpy(b + 4, &s, sizeof s);
    } else if ((id24 & 0xE00) == 0xC00 || (id24 & 0xE00) == 0xA00) {
        int ctx = (id24 & 0xE00) == 0xA00;
        size_t sz = 8;
        for (int i = 0; i < d->nitem; i++)
            if (d->item[i].ctx == ctx && d->item[i].tag == id24) sz += offsetof(Item, data) + d->item[i].len;
        b = jalloc(j, sz); p = b + 8;
        for (int i = 0; i < d->nitem; i++) {
            Item *it = &d->item[i];
            if (it->ctx != ctx || it->tag != id24) continue;
            memcpy(p, it, offsetof(Item, data)); memcpy(p + offsetof(Item, data), it->data, it->len);
            p += offsetof(Item, data) + it->len; n++;
        }
        memcpy(b + 4, &n, 4);
        *size = (uint32_t)(p - b);
    } else { *size = 0; return NULL; }   /* a tag this device does not have */
    uint32_t m = BLOB_MAGIC; memcpy(b, &m, 4);
    return b;
}

static void reply_get(void *h, int i, uint32_t count, const uint32_t *req)
{
    Job *j = calloc(1, sizeof *j);
    TagsData *t = jalloc(j, sizeof(TagsData) * (count ? count : 1));
    for (uint32_t k = 0; k < count; k++) {
        t[k].dwTagsData = req[k];
        t[k].pTagsData = tag_blob(j, &dev[i], req[k], &t[k].dwTagsDataSize);
    }
    enqueue(new_reply(j, h, i, RSP_GET, 0, count, t), 20);
}

/* ---------------------------------------------------------------- exports */

#define EXPORT __attribute__((visibility("default")))

EXPORT uint16_t LanderexGetDebugMode(void) { return 0; }
EXPORT int32_t LanderexSetDebugMode(uint16_t m) { (void)m; return FALSE; }
EXPORT int32_t LanderexGetDebugPath(const uint16_t *p, uint32_t l) { (void)p; (void)l; return FALSE; }
EXPORT int32_t LanderexSetDebugPath(const uint16_t *p) { (void)p; return FALSE; }

EXPORT int32_t LanderexInitialize(const uint8_t *hostId, void *hwnd, uint32_t receiveId, uint32_t notifyId)
{
    (void)hostId; (void)hwnd; (void)receiveId; (void)notifyId;   /* hwnd is 0: replies go to sockets */
    pthread_mutex_lock(&lock);
    int ok = load_devices();
    pthread_mutex_unlock(&lock);
    return ok;
}

EXPORT int32_t LanderexUninitialize(void) { return TRUE; }
EXPORT int32_t LanderexSetVid(uint16_t v) { vid = v; return TRUE; }

EXPORT void *LanderexSocketOpen(uint8_t type, void *hwnd, uint32_t messageId, uint32_t notifyId)
{
    void *h = NULL;
    pthread_mutex_lock(&lock);
    for (int i = 0; i < MAXSOCK; i++)
        if (!sock[i].used) {
            sock[i] = (Sock){ 1, type == 1, (void *)next_handle++, hwnd, messageId, notifyId, 0 };
            h = sock[i].handle;
            break;
        }
    pthread_mutex_unlock(&lock);
    return h;
}

EXPORT int32_t LanderexSocketConnect(void *h, uint32_t ip)
{
    pthread_mutex_lock(&lock);
    Sock *s = find_sock(h);
    if (s) {
        int i = dev_by_ip(ip);
        s->peer = ip;
        if (i >= 0) post_event(h, i, ip, EV_TCP_CONNECTED, 0, 0, 30);
        else post_event(h, -1, ip, EV_TCP_TIMEOUT, 0, 0, 1000);   /* nobody answers there */
    }
    pthread_mutex_unlock(&lock);
    return s != NULL;
}

EXPORT int32_t LanderexSocketShutDown(void *h, int32_t force, int32_t wait)
{
    (void)force; (void)wait;
    pthread_mutex_lock(&lock);
    Sock *s = find_sock(h);
    if (s) s->peer = 0;
    pthread_mutex_unlock(&lock);
    return TRUE;
}

EXPORT int32_t LanderexSocketClose(void *h)
{
    pthread_mutex_lock(&lock);
    Sock *s = find_sock(h);
    if (s) s->used = 0;
    pthread_mutex_unlock(&lock);
    return TRUE;
}

EXPORT int32_t LanderexAnnounceCommandEx(void *h, uint32_t ip, uint16_t lifetime, uint16_t unit, uint8_t option)
{
    (void)ip; (void)lifetime; (void)unit; (void)option;   /* devices need no announce; none is answered */
    pthread_mutex_lock(&lock);
    int ok = find_sock(h) != NULL;
    pthread_mutex_unlock(&lock);
    return ok;
}

EXPORT int32_t LanderexGetCommandEx(void *h, uint32_t ip, uint8_t slot, uint16_t initTime, uint16_t initUnit,
                                    uint16_t interval, uint16_t intervalUnit, uint8_t option, uint32_t count,
                                    const uint32_t *req)
{
    (void)slot; (void)initTime; (void)initUnit; (void)interval; (void)intervalUnit; (void)option;
    pthread_mutex_lock(&lock);
    int ok = find_sock(h) != NULL && (req || !count);
    for (int i = 0; ok && i < ndev; i++)
        if (is_up(i) && targets(i, ip, 1)) reply_get(h, i, count, req);
    pthread_mutex_unlock(&lock);
    return ok;
}

/* Find the device a unicast command addresses; -1 if none is there (no reply: the app times out).
   The peer of a connected TCP socket always answers: the app waits for those replies forever. */
static int command_target(void *h, uint32_t ip)
{
    Sock *s = find_sock(h);
    if (!s) return -1;
    for (int i = 0; i < ndev; i++) if (targets(i, ip, 0) && (is_up(i) || (s->tcp && s->peer == ip))) return i;
    return -1;
}

/* Checks one incoming value against the device's context for it; returns a ConfigErrorCode. */
static uint16_t check_value(Device *d, uint32_t tag, uint32_t id, const uint8_t *v, int len)
{
    if (!find_item(d, 0, tag, id)) return CFG_UNKNOWN;
    Item *c = find_item(d, 1, tag ^ 0x600, id);   /* config 0x?C?? <-> context 0x?A?? */
    if (!c) return 0;
    if (c->type == CT_NUMBER) {
        int32_t mn, mx, x = len >= 4 ? (int32_t)be32(v + len - 4) : len ? v[0] : 0;
        memcpy(&mn, c->data, 4); memcpy(&mx, c->data + 4, 4);
        return x < mn || x > mx ? CFG_INVALID_VALUE : 0;
    }
    if (c->type == CT_STRING || c->type == CT_PASSWORD) {
        uint16_t mn, mx; int l = len && v[len - 1] == 0 ? len - 1 : len;
        memcpy(&mn, c->data, 2); memcpy(&mx, c->data + 2, 2);
        return l < mn || l > mx ? CFG_INVALID_VALUE : 0;
    }
    if (c->type == CT_ENUM) {
        uint64_t m; uint32_t x = len >= 4 ? be32(v + len - 4) : len ? v[0] : 0;
        memcpy(&m, c->data, 8);
        return x >= 64 || !(m >> x & 1) ? CFG_INVALID_VALUE : 0;
    }
    if (c->type == CT_LIST) {
        for (int o = 0; o < c->len; o += (int)strlen((char *)c->data + o) + 1)
            if (len && !v[len - 1] && !strcmp((char *)c->data + o, (const char *)v)) return 0;
        return CFG_INVALID_VALUE;
    }
    return len == 4 || c->type != CT_IPV4 ? 0 : CFG_INVALID_VALUE;
}

EXPORT int32_t LanderexSetCommandEx(void *h, uint32_t ip, const uint8_t *hostId, uint8_t mode, uint32_t count,
                                    TagsData *req, uint8_t option)
{
    (void)mode; (void)option;
    pthread_mutex_lock(&lock);
    int i = command_target(h, ip);
    if (i < 0 || (hostId && memcmp(hostId, dev[i].mac, 6))) { pthread_mutex_unlock(&lock); return TRUE; }
    Device *d = &dev[i];
    Job *j = calloc(1, sizeof *j);
    SetResp *sr = NULL; ConfResult *cr = NULL; int nerr = 0;
    /* pass 0 checks every item, pass 1 stores them (only if nothing was wrong) */
    for (int pass = 0; pass < 2 && !nerr; pass++)
        for (uint32_t k = 0; k < count; k++) {
            const uint8_t *p = req[k].pTagsData, *end = p + req[k].dwTagsDataSize;
            uint32_t tag = req[k].dwTagsData >> 8, n = req[k].dwTagsDataSize >= 4 ? be32(p) : 0;
            for (p += 4; n-- && p + 8 <= end; ) {
                uint32_t id = (uint32_t)p[3] << 16 | p[4] << 8 | p[5];
                int len = p[6] << 8 | p[7];
                const uint8_t *v = p + 8;
                if (v + len > end) break;
                if (pass == 0) {
                    uint16_t e = check_value(d, tag, id, v, len);
                    if (e) {
                        if (!sr) { sr = jalloc(j, sizeof *sr); cr = jalloc(j, sizeof *cr * 64); sr->dwTagsData = req[k].dwTagsData; }
                        if (nerr < 64) { memcpy(cr[nerr].bConfId, p, 6); cr[nerr++].wCfgErrCode = e; }
                    }
                } else if ((tag == TAG_IPCFG && id == ID_DHCP) || (tag == TAG_WLCFG && id == ID_RSSI)) {
                    uint8_t b = len ? v[len - 1] : 0;   /* these two are kept and returned as 1 byte */
                    set_cfg(d, tag, id, &b, 1);
                } else set_cfg(d, tag, id, v, len);
                p = v + len;
            }
        }
    if (sr) { sr->wTagsErrCode = 0x0201; sr->wErrCnt = nerr; sr->pData = cr; }
    post_event(h, i, 0, EV_PROGRESS, CMD_SET, 50, 10);
    enqueue(new_reply(j, h, i, RSP_SET, nerr ? ERR_INVALID_PARAM : 0, 0, sr), 200);
    pthread_mutex_unlock(&lock);
    return TRUE;
}

EXPORT int32_t LanderexRootPasswordAuth(void *h, uint32_t ip, uint8_t mode, const uint16_t *password, uint8_t option)
{
    (void)option;
    char pw[512];
    utf16_to_utf8(password, pw, sizeof pw);
    pthread_mutex_lock(&lock);
    int i = command_target(h, ip);
    if (i >= 0) {
        int ok = mode == 0 || !strcmp(pw, cfg_str(&dev[i], TAG_SYSCFG, ID_PASSWORD));
        Job *j = new_reply(NULL, h, i, RSP_AUTH, ok ? 0 : ERR_PERMISSION_DENIED, 0, NULL);
        if (!ok) {
            SetResp *sr = jalloc(j, sizeof *sr); ConfResult *cr = jalloc(j, sizeof *cr);
            confid_bytes(ID_PASSWORD, cr->bConfId); cr->wCfgErrCode = CFG_INVALID_PASSWORD;
            sr->dwTagsData = TAG_SYSCFG << 8; sr->wErrCnt = 1; sr->pData = cr;
            ((RespData *)j->lparam)->pData = sr;
        }
        enqueue(j, 20);
    }
    pthread_mutex_unlock(&lock);
    return TRUE;
}

/* A restart: the reply goes out first, then the configured address takes effect and the
   device is away for a moment. */
static void restart(int i)
{
    Device *d = &dev[i];
    d->ip = cfg_int(d, TAG_IPCFG, ID_IPADDR, d->ip);
    d->mask = cfg_int(d, TAG_IPCFG, ID_NETMASK, d->mask);
    down_until[i] = now_plus(DOWN_MS);
}

EXPORT int32_t LanderexRebootCommand(void *h, uint32_t ip, uint16_t delay, uint8_t option)
{
    (void)option;
    pthread_mutex_lock(&lock);
    int i = command_target(h, ip);
    (void)delay;   /* the app always passes 0 */
    if (i >= 0) { post_reply(h, i, RSP_CONTROL, 0, 20); restart(i); }
    pthread_mutex_unlock(&lock);
    return TRUE;
}

EXPORT int32_t LanderexDefaultCommand(void *h, uint32_t ip, uint8_t option)
{
    (void)option;
    pthread_mutex_lock(&lock);
    int i = command_target(h, ip);
    if (i >= 0) {
        Device *d = &dev[i];
        memcpy(d->item, factory[i].item, sizeof d->item); d->nitem = factory[i].nitem;
        post_reply(h, i, RSP_CONTROL, 0, 20);
    }
    pthread_mutex_unlock(&lock);
    return TRUE;
}

EXPORT int32_t LanderexMrtRebuildWDS(void *h, uint32_t ip, uint8_t ifIndex, uint8_t option)
{
    (void)ifIndex; (void)option;   /* the simulated WDS links are static: the rebuild keeps them */
    pthread_mutex_lock(&lock);
    int i = command_target(h, ip);
    if (i >= 0) post_reply(h, i, RSP_CONTROL, 0, 300);
    pthread_mutex_unlock(&lock);
    return TRUE;
}

EXPORT int32_t LanderexMrtLEDControl(void *h, uint32_t ip, uint8_t mode, uint8_t option)
{
    (void)ip; (void)mode; (void)option;   /* fire and forget: no reply */
    pthread_mutex_lock(&lock);
    int ok = find_sock(h) != NULL;
    pthread_mutex_unlock(&lock);
    return ok;
}

/* Reads the .VUP header as FirmwareBinaryParser does: ".VUP", major, minor, BE16 model length,
   model, BE16 version length, version, all within the first 64 bytes. Returns a TagsErrorCode. */
static uint16_t read_firmware(const char *path, Device *d, uint32_t *ver, char *firm)
{
    uint8_t b[64] = {0}; FILE *f = fopen(path, "rb");
    if (!f) return TAGERR_INVALID_FILE;
    size_t n = fread(b, 1, sizeof b, f);
    fclose(f);
    if (n < 10 || memcmp(b, ".VUP", 4)) return TAGERR_INVALID_FILE;
    size_t ml = b[6] << 8 | b[7];
    if (8 + ml + 2 > n) return TAGERR_INVALID_FILE;
    size_t vl = b[8 + ml] << 8 | b[9 + ml];
    if (10 + ml + vl > n) return TAGERR_INVALID_FILE;
    if (ml != strlen(d->product) || memcmp(b + 8, d->product, ml)) return TAGERR_INVALID_PRODUCT;
    char v[65] = {0}; memcpy(v, b + 10 + ml, vl < 64 ? vl : 64);
    uint32_t x;
    if (parse_ip(v, &x)) { *ver = x; firm[0] = 0; }          /* "a.b.c.d" */
    else { *ver = (uint32_t)b[4] << 24 | (uint32_t)b[5] << 16; snprintf(firm, 65, "%s", v); }
    return 0;
}

EXPORT int32_t LanderexFirmwareUpdate(void *h, uint32_t ip, const uint16_t *path, uint8_t option)
{
    (void)option;
    char p[4096]; utf16_to_utf8(path, p, sizeof p);
    pthread_mutex_lock(&lock);
    int i = command_target(h, ip);
    if (i >= 0) {
        uint32_t ver = 0; char firm[65];
        uint16_t err = read_firmware(p, &dev[i], &ver, firm);
        Job *j = new_reply(NULL, h, i, RSP_CONTROL, err ? ERR_INVALID_PARAM : 0, 1, NULL);
        CtrlResp *c = jalloc(j, sizeof *c);
        c->dwTagsData = TAG_FIRMWARE << 8; c->wTagsErrCode = err;
        ((RespData *)j->lparam)->pData = c;
        int t = 20;
        if (!err) {
            for (int pct = 0; pct <= 100; pct += 20, t += 250) post_event(h, i, 0, EV_PROGRESS, CMD_CONTROL, (float)pct, t);
            dev[i].ver = ver; snprintf(dev[i].firm, sizeof dev[i].firm, "%s", firm);   /* the new image */
        }
        enqueue(j, t);
    }
    pthread_mutex_unlock(&lock);
    return TRUE;
}

/* LanderexAnalyzeGetResponse: rebuilds the decoded structure from a blob made by tag_blob. */
EXPORT int32_t LanderexAnalyzeGetResponse(const TagsData *resp, void *out)
{
    if (!resp || !out || !resp->pTagsData || resp->dwTagsDataSize < 8) return FALSE;
    const uint8_t *b = resp->pTagsData; uint32_t m, id24 = resp->dwTagsData >> 8, n;
    memcpy(&m, b, 4);
    if (m != BLOB_MAGIC) return FALSE;
    size_t sz = id24 == TAG_SYSINFO ? sizeof(SysInfoMac) : id24 == TAG_DIP ? sizeof(IfDipBst)
              : id24 == TAG_CONN ? sizeof(MrtConnSt) : 0;
    if (sz) {
        if (resp->dwTagsDataSize != 4 + sz) return FALSE;
        memcpy(out, b + 4, sz);
        return TRUE;
    }
    int ctx = (id24 & 0xE00) == 0xA00;
    if (!ctx && (id24 & 0xE00) != 0xC00) return FALSE;
    memcpy(&n, b + 4, 4);
    const uint8_t *p = b + 8, *end = b + resp->dwTagsDataSize;
    for (uint32_t k = 0; k < n; k++) {                  /* check the blob before using it */
        Item it;
        if (p + offsetof(Item, data) > end) return FALSE;
        memcpy(&it, p, offsetof(Item, data));
        p += offsetof(Item, data) + it.len;
        if (it.len > ITEMLEN || p > end) return FALSE;
    }
    CommonList *l = out; memset(l, 0, sizeof *l);
    l->tag = resp->dwTagsData; l->count = n;
    l->list = n ? calloc(n, ctx ? sizeof(ContextData) : sizeof(ConfigData)) : NULL;
    p = b + 8;
    for (uint32_t k = 0; k < n; k++) {
        Item it; memcpy(&it, p, offsetof(Item, data)); p += offsetof(Item, data);
        void *data = it.len ? malloc(it.len) : NULL;
        if (data) memcpy(data, p, it.len);
        p += it.len;
        if (!ctx) {
            ConfigData *c = (ConfigData *)l->list + k;
            confid_bytes(it.id, c->confId); c->len = it.len; c->data = data;
            continue;
        }
        ContextData *c = (ContextData *)l->list + k;
        confid_bytes(it.id, c->confId); c->type = it.type;
        if (it.type == CT_LIST) {
            c->len = it.len + 2;
            memcpy(c->u, &it.cnt, 2); memcpy(c->u + 2, &data, sizeof data);   /* pList stays until Free */
        } else {
            c->len = it.len;
            if (data) memcpy(c->u, data, it.len < 8 ? it.len : 8);   /* min/max, lengths or mask */
            free(data);
        }
    }
    return TRUE;
}

EXPORT int32_t LanderexFreeAnalyzedTagData(void *structure)
{
    CommonList *l = structure;
    if (!l) return TRUE;
    uint32_t id24 = l->tag >> 8;
    if (id24 == TAG_SYSINFO || id24 == TAG_DIP || id24 == TAG_CONN) return TRUE;
    int ctx = (id24 & 0xE00) == 0xA00;
    for (uint32_t k = 0; l->list && k < l->count; k++) {
        if (!ctx) { free(((ConfigData *)l->list)[k].data); continue; }
        ContextData *c = (ContextData *)l->list + k;
        void *pl; memcpy(&pl, c->u + 2, sizeof pl);
        if (c->type == CT_LIST) free(pl);
    }
    free(l->list);
    l->list = NULL; l->count = 0;
    return TRUE;
}

/* ---------------------------------------------------------------- calls no path of the program reaches */

EXPORT int32_t LanderexAnnounceCommand(uint32_t ip, uint16_t l, uint16_t u, uint8_t o) { (void)ip; (void)l; (void)u; (void)o; return FALSE; }
EXPORT int32_t LanderexQueryCommand(uint32_t ip, uint8_t t, uint8_t o) { (void)ip; (void)t; (void)o; return FALSE; }
EXPORT int32_t LanderexGetCommand(uint32_t ip, uint8_t s, uint16_t a, uint16_t b, uint16_t c, uint16_t d, uint8_t o,
                                  uint32_t n, uint32_t *r) { (void)ip; (void)s; (void)a; (void)b; (void)c; (void)d; (void)o; (void)n; (void)r; return FALSE; }
EXPORT int32_t LanderexSetCommand(uint32_t ip, const uint8_t *hid, uint8_t m, uint32_t n, TagsData *r, uint8_t o) { (void)ip; (void)hid; (void)m; (void)n; (void)r; (void)o; return FALSE; }
EXPORT int32_t LanderexControlCommand(uint32_t ip, void *r, uint8_t o, uint32_t n) { (void)ip; (void)r; (void)o; (void)n; return FALSE; }
EXPORT int32_t LanderexAuthCommand(uint32_t ip, uint8_t m, TagsData *r, uint8_t o) { (void)ip; (void)m; (void)r; (void)o; return FALSE; }
EXPORT int32_t LanderexQueryCommandEx(void *h, uint32_t ip, uint8_t t, uint8_t o) { (void)h; (void)ip; (void)t; (void)o; return FALSE; }
EXPORT int32_t LanderexSetCommandWithFile(void *h, uint32_t ip, const uint8_t *hid, uint8_t m, const uint16_t *p, uint8_t o) { (void)h; (void)ip; (void)hid; (void)m; (void)p; (void)o; return FALSE; }
EXPORT int32_t LanderexControlCommandEx(void *h, uint32_t ip, void *r, uint8_t o, uint32_t n) { (void)h; (void)ip; (void)r; (void)o; (void)n; return FALSE; }
EXPORT int32_t LanderexAuthCommandEx(void *h, uint32_t ip, uint8_t m, TagsData *r, uint8_t o) { (void)h; (void)ip; (void)m; (void)r; (void)o; return FALSE; }
EXPORT int32_t LanderexStoreParamCommand(void *h, uint32_t ip, uint8_t o) { (void)h; (void)ip; (void)o; return FALSE; }
EXPORT int32_t LanderexGetSyslogCommand(void *h, uint32_t ip, uint8_t o) { (void)h; (void)ip; (void)o; return FALSE; }
EXPORT int32_t LanderexWirelessScanCommand(void *h, uint32_t ip, uint8_t i, uint8_t o) { (void)h; (void)ip; (void)i; (void)o; return FALSE; }
EXPORT int32_t LanderexWirelessRebootCommand(void *h, uint32_t ip, uint8_t i, uint8_t o) { (void)h; (void)ip; (void)i; (void)o; return FALSE; }
EXPORT int32_t LanderexScanTriggerCommand(void *h, uint32_t ip, uint8_t i, uint8_t o) { (void)h; (void)ip; (void)i; (void)o; return FALSE; }
EXPORT int32_t LanderexAnalyzeCtrlResponse(const CtrlResp *r, void *s) { (void)r; (void)s; return FALSE; }
