/*
 * Stand-in for SOLLAVIK_VW_API.dll, the native video-wall device library, and for the video-wall
 * service (SMIVW) behind it. Built with gcc into libSOLLAVIK_VW_API.so for VWSDK under Mono.
 *
 * No device is rebuilt: the library keeps in memory what the SDK writes (servers, shapes, inputs,
 * wall configuration items, device ports, panel-port maps) and gives it back. Each registered server
 * comes with one device box, the device catalogue's VW-1BOX-4PORT. Events go
 * synchronously, on the calling thread, to the callback given to RegisterEvtHandler. The licence
 * (key) query always reports that no valid key is present.
 *
 * Only the exports the SDK reaches are here. All are cdecl, return int32 (0 = OK, otherwise a
 * VWSDKError.VW_RETURN code). Structs are #pragma pack(1) mirrors of the C# interop structs.
 * Name buffers (byte[] names) may lack a terminator: at most 128 bytes are read.
 */
#include <stdint.h>
#include <string.h>
#include <stdio.h>
#include <stddef.h>
#include <pthread.h>

#pragma pack(push, 1)
typedef struct { int32_t x, y, width, height; } RECTANGLE;
typedef struct { int32_t offsetX, offsetY; } OFFSET;
typedef struct { int32_t x, y, angle; } PANEL_POSITION;
typedef struct { int32_t x, y; } POINT;
typedef struct { char clientid[256]; int32_t access; } SMIVW_OWNER;
typedef struct { int32_t MajorType, MinorType, SubType, Flag; } INPUT_TYPE;
typedef struct { char sourceUrl[256]; int32_t canvasWidth, canvasHeight, rotate, format, quality; } VW_INPUT_PARAM;
typedef struct {
    int32_t contentFormat, contentWidth, contentHeight;
    char contentUrl[256];
    int32_t dataUpdateType, updateInterval;
} OVERLAY_CONTENT_PARAM;
typedef struct { uint8_t vendorID, productType, appType, subType; } HOST_APPLICATION_TYPE;
typedef struct { int32_t evtNo; const char *evtMsg; } SMIVW_EVENT;

typedef struct {
    char vwServerName[128], ComputerName[128], MacAddr[32], IpAddr[32];
    char vwCfgName[128], vwDevcfgName[128], svrDescription[256];
    int32_t vwSelected, state, deviceState, InitialFlag, VWServerDisplayPerformance;
} SMIVW_SVR_INFO;
typedef struct {
    char vwServerName[128];
    uint8_t vwName[128];
    char vwCfgName[128], vwDescription[256];
    int32_t regionIndex, state, runState;
    int64_t hVW;
} SMIVW_INFO;
typedef struct { char name[128], description[256], svrName[128]; int32_t inputIndex, state; } SMIVW_INPUT_INFO;
typedef struct { char overlayname[128], overlaydescription[256], svrName[128]; int32_t overlayIndex, state; } SMIVW_OVERLAY_INFO;
typedef struct {
    int32_t Ver, numVW, numInput, numOverlay, svrSelected;
    char clientid[256];
    SMIVW_SVR_INFO vwSvrInfo[4];
    SMIVW_INFO vwInfo[16];
    SMIVW_INPUT_INFO vwInputInfo[64];
    SMIVW_OVERLAY_INFO vwOverlayInfo[16];
} SMIVW_SERVICE_INFO;
typedef struct { uint32_t Max_pixels, Max_numPanels, Capabilities, MaxPortResolution, type, apptype; } SMIVW_LICENSE_INFO;

typedef struct {
    int32_t groupID, boardType, Box, Port, HTotal, realHTotal, hor, realHor;
    int32_t horizontal_sync_start, horizontal_sync_width;
    char horizontal_sync_polarity;
    int32_t VTotal, realVTotal, ver, realVer, vertical_sync_start, vertical_sync_height;
    char vertical_sync_polarity;
    int32_t refreshRate, realRefreshRate;
    double pixelClock, realPixelClock;
    int32_t horizontal_frequency;
    char clock_phase_polarity;
    int32_t splitCol, splitRow, syncRegion, state;
    uint8_t EDID[256];
} VW_VPORT;
typedef struct { char devCfgName[128]; int32_t portNums; VW_VPORT vport[128]; } SMIVW_SVR_DEVICE_CFG;
typedef struct { int32_t top, bottom, left, right; } PANEL_EDGE;
typedef struct { uint8_t model[128]; int32_t width, height, physicalWidth, physicalHeight, DPI; PANEL_EDGE edge; } PANEL_TYPE;
typedef struct { int32_t numPanelType; PANEL_TYPE panelTypeList[20]; } SOLLAVIK_SVR_PANELTYPES_CFG;

typedef struct { int32_t boxIndex, portInboxIndex, portLogicalIndex, splitX, splitY; } PANEL_PORT_POS;
typedef struct { int32_t mapFlag, inputIndex, forceP2P; RECTANGLE destRect, sourceRect; } INPUT_MAPPING;
typedef struct {
    char panelModel[128];
    int32_t PointType, PointX, PointY, RotateDegree, RefPointX, RefPointY, layer;
} PANEL_PHYSICAL_POSITION;
typedef struct {
    int32_t shapeIndex, shapeRows, shapeCols, shapeViewIndex, typeIndx;
    PANEL_POSITION pos;
    PANEL_PORT_POS portMap;
    int32_t state, shapeRotate;
    POINT shapeRotRefPoint;
    void *gamma;
    int32_t panelIndex;
    INPUT_MAPPING InputMapCfg[4];
    int32_t protoType;
    OFFSET panelSizeOffset;
    PANEL_PHYSICAL_POSITION physicalPos;
    int32_t canvasWidth, canvasHeight;
    float shapeWDPI, shapeHDPI, shapeOffsetX, shapeOffsetY;
} VW_PANEL;
typedef struct {
    char name[128];
    int32_t width, height;
    double rotate;
    int32_t forceP2P, viewType;
    RECTANGLE view;
    int32_t format, quality, status;
} VW_VIEW;
typedef struct {
    char cfgName[128], devName[128];
    int32_t cols, rows, numView;
    VW_VIEW *pView;
    int32_t numVPort;
    VW_VPORT *pVport;
    int32_t numPanelType;
    PANEL_TYPE *pPanelType;
    int32_t numShapes, numPanel;
    void *pShape;
} VW_CONFIG_INFO;
typedef struct {
    float w_scaling_factor, h_scaling_factor;
    int32_t CompressQuality;
    RECTANGLE previewRectangle;
    int32_t dataflowdirection, previewType, pnlListCount;
    int32_t pnlList[128];
} PreviewSettings;
typedef struct { int32_t panelIndex, portIndex, boxIndex, portBoxIndex, splitX, splitY; } VW_PANEL_PORT_MAP;
#pragma pack(pop)

/* Sizes and offsets of the C# layouts (x64). */
_Static_assert(sizeof(RECTANGLE) == 16, "RECTANGLE");
_Static_assert(sizeof(OFFSET) == 8, "OFFSET");
_Static_assert(sizeof(SMIVW_OWNER) == 260, "SMIVW_OWNER");
_Static_assert(sizeof(INPUT_TYPE) == 16, "INPUT_TYPE");
_Static_assert(sizeof(VW_INPUT_PARAM) == 276, "VW_INPUT_PARAM");
_Static_assert(sizeof(OVERLAY_CONTENT_PARAM) == 276, "OVERLAY_CONTENT_PARAM");
_Static_assert(sizeof(HOST_APPLICATION_TYPE) == 4, "HOST_APPLICATION_TYPE");
_Static_assert(sizeof(SMIVW_EVENT) == 12, "SMIVW_EVENT");
_Static_assert(sizeof(SMIVW_SVR_INFO) == 852, "SMIVW_SVR_INFO");
_Static_assert(sizeof(SMIVW_INFO) == 660, "SMIVW_INFO");
_Static_assert(sizeof(SMIVW_INPUT_INFO) == 520, "SMIVW_INPUT_INFO");
_Static_assert(sizeof(SMIVW_OVERLAY_INFO) == 520, "SMIVW_OVERLAY_INFO");
_Static_assert(sizeof(SMIVW_SERVICE_INFO) == 55844, "SMIVW_SERVICE_INFO");
_Static_assert(offsetof(SMIVW_SERVICE_INFO, vwSvrInfo) == 276, "vwSvrInfo");
_Static_assert(offsetof(SMIVW_SERVICE_INFO, vwInfo) == 3684, "vwInfo");
_Static_assert(offsetof(SMIVW_SERVICE_INFO, vwInputInfo) == 14244, "vwInputInfo");
_Static_assert(offsetof(SMIVW_SERVICE_INFO, vwOverlayInfo) == 47524, "vwOverlayInfo");
_Static_assert(sizeof(SMIVW_LICENSE_INFO) == 24, "SMIVW_LICENSE_INFO");
_Static_assert(sizeof(VW_VPORT) == 367, "VW_VPORT");
_Static_assert(offsetof(VW_VPORT, EDID) == 111, "VW_VPORT.EDID");
_Static_assert(sizeof(SMIVW_SVR_DEVICE_CFG) == 47108, "SMIVW_SVR_DEVICE_CFG");
_Static_assert(sizeof(PANEL_TYPE) == 164, "PANEL_TYPE");
_Static_assert(sizeof(SOLLAVIK_SVR_PANELTYPES_CFG) == 3284, "SOLLAVIK_SVR_PANELTYPES_CFG");
_Static_assert(sizeof(VW_PANEL) == 448, "VW_PANEL");
_Static_assert(offsetof(VW_PANEL, gamma) == 68, "VW_PANEL.gamma");
_Static_assert(offsetof(VW_PANEL, InputMapCfg) == 80, "VW_PANEL.InputMapCfg");
_Static_assert(sizeof(VW_CONFIG_INFO) == 316, "VW_CONFIG_INFO");
_Static_assert(offsetof(VW_CONFIG_INFO, pView) == 268, "VW_CONFIG_INFO.pView");
_Static_assert(sizeof(VW_VIEW) == 180, "VW_VIEW");
_Static_assert(sizeof(PreviewSettings) == 552, "PreviewSettings");
_Static_assert(sizeof(VW_PANEL_PORT_MAP) == 24, "VW_PANEL_PORT_MAP");

/* Return codes (VWSDKError.VW_RETURN). */
enum {
    SMIVW_SUCCESS = 0,
    SMIVW_PARAMETER_ERROR = 2,
    SMIVW_PREVIEW_NODATA = 14,
    SMIVW_PREVIEW_PARAMETER_ERROR = 15,
    SMIVW_PREVIEW_BUFFER_TOO_SMALL = 17,
    SMIVW_PREVIEW_ERROR_IN_STOP_STATE = 18,
    SMIVW_SERVER_ALREADY_EXIST = 512,
    SMIVW_SERVER_NOT_EXIST = 513,
    SMIVW_CANNOT_FIND_VW = 521,
    SMIVW_CANNOT_FIND_VW_SLOT = 522,
    SMIVW_SERVER_TABLE_FULL = 523,
    SMIVW_INPUT_SLOT_FULL = 530,
    SMIVW_INPUT_ALREADY_CONFIGURED = 531,
    SMIVW_CANNOT_FIND_INPUT = 536,
    SMIVW_CANNOT_FIND_OVERLAY = 542,
    SMIVW_VW_NOT_CONFIGURED = 770,
    SMIVW_VW_ALREADY_CONFIGURED = 771,
    SMIVW_VW_ALREADY_EXIST = 772,
    SMIVW_VW_NAME_CONFILICT = 773,
    SMIVW_REGION_ID_OUT_OF_RANGE = 1046,
    SMIVW_CFG_NOT_FOUND = 1792,
    SMIVW_CFG_DATA_ERROR = 1793,
    SMIVW_CFG_DATA_TOO_BIG = 1794
};

/* Event numbers (VideoWallEvtType.MessageId). */
enum { EVT_CONNECTED = 2000, EVT_DISCONNECT = 2001, EVT_SERVER_UNREGISTERED = 2014, EVT_CHECK_CONNECT = 2018 };

/* Server states (VW_CONST.VW_SVR_STATE_*), shape states (VW_CONST.VW_STATE_*; 2 = SMIVW_DEPLOYED)
   and input states (StreamState). */
enum { VW_SVR_STATE_DISCONNECTED = 4, VW_SVR_STATE_CONNECTED = 5 };
enum { SHAPE_RESERVED = 0, VW_STATE_CONFIGURED = 1, VW_STATE_CREATED = 2, VW_STATE_RUNNING = 4 };
enum { STATE_READY = 0, STATE_DEFINED = 1, STATE_MAPPED = 2, STATE_STOPED = 3 };
enum { VW_SVR_INITIAL_COMPLETED = 2 };

#define NAME_LEN 128
#define MAX_SERVERS 4      /* SMIVW_SERVICE_INFO.vwSvrInfo */
#define MAX_REGIONS 4      /* VW_CONST.VW_SERVER_MAX_VW */
#define MAX_INPUTS 16      /* VW_CONST.VW_SERVER_MAX_INPUT */
#define MAX_PORTS 128      /* VW_CONST.VW_SERVER_MAX_VPORT */
#define MAX_PANEL_MAPS 128 /* VW_CONST.VW_SERVER_MAX_PANEL */
#define MAX_VIEWS 16
#define MAX_TYPES 20       /* VW_CONST.VW_MAX_PANEL_TYPE */
#define MAX_PANELS 512     /* panels of all regions of one wall */
#define MAX_CONFIGS 8
#define PREVIEW_W 32       /* preview image per panel: PREVIEW_W x PREVIEW_H RGB, grey */
#define PREVIEW_H 18

typedef struct {
    int used;
    int32_t state; /* SHAPE_RESERVED after AllocVWRegionSpace, then configured, then created */
    char name[NAME_LEN + 1];
    char desc[256];
    int32_t runState;
    int64_t handle;
    char input[NAME_LEN];                      /* input mapped to the shape */
    OFFSET inputOffset;                        /* mapVWToInput */
    int32_t inputP2P;
    int hasRect[MAX_PANEL_MAPS];               /* mapPanelToInputEx, by panel index */
    RECTANGLE src[MAX_PANEL_MAPS], dst[MAX_PANEL_MAPS];
    int hasMap[MAX_PANEL_MAPS];                /* panel-port map, by panel index */
    VW_PANEL_PORT_MAP map[MAX_PANEL_MAPS];
    int previewOn;
    PreviewSettings preview;
} Shape;

typedef struct {
    int used;
    char name[NAME_LEN], desc[256];
    int32_t index, state;
    INPUT_TYPE type;
    SMIVW_OWNER owner;
    VW_INPUT_PARAM param;
} Input;

typedef struct {
    int used;
    char name[NAME_LEN], computer[NAME_LEN + 1], ip[32], mac[32], desc[256], cfgName[NAME_LEN];
    int32_t state;
    char devName[NAME_LEN + 1];   /* device configuration (AddDeviceItemsToSvr) */
    int32_t numPorts;
    VW_VPORT ports[MAX_PORTS];
    Shape shapes[MAX_REGIONS];    /* by region index */
    Input inputs[MAX_INPUTS];
} Server;

/* One wall configuration as written by AddVWConfigItemsDB items 9..10, kept per PC and MAC. */
typedef struct {
    int used;
    char pc[NAME_LEN], mac[NAME_LEN];
    VW_CONFIG_INFO head;
    VW_VIEW views[MAX_VIEWS];
    VW_VPORT ports[MAX_PORTS];
    PANEL_TYPE types[MAX_TYPES];
    VW_PANEL panels[MAX_PANELS];
} Config;

typedef void (*VWEventHandler)(int32_t handle, SMIVW_EVENT *evt);

static pthread_mutex_t mu = PTHREAD_MUTEX_INITIALIZER;
static Server servers[MAX_SERVERS];
static Config configs[MAX_CONFIGS];
static Config pending;           /* items 9..10 being written */
static int pendingOpen;
static Config *reading;          /* selected by GetVWConfigItemsDB item 9 */
static VWEventHandler evtHandler;
static int64_t serviceHandle, lastHandle;

static void lock(void) { pthread_mutex_lock(&mu); }
static int32_t done(int32_t r) { pthread_mutex_unlock(&mu); return r; }

/* Copies a C string into a fixed field, always terminated. */
static void scopy(char *dst, size_t n, const char *src)
{
    size_t len = 0;
    while (src && len < n - 1 && src[len] != 0)
        len++;
    memcpy(dst, src ? src : "", len);
    dst[len] = 0;
}

/* Reads a byte[] name: up to the first NUL, at most 128 bytes. */
static void rdname(char out[NAME_LEN + 1], const uint8_t *p)
{
    size_t len = 0;
    if (p)
        while (len < NAME_LEN && p[len] != 0)
            len++;
    memcpy(out, p ? (const char *)p : "", len);
    out[len] = 0;
}

/* Sends an event to the registered callback; called with the lock released. */
static void fire(int32_t evtNo, const char *svrName)
{
    char msg[NAME_LEN];
    SMIVW_EVENT e;
    if (evtHandler == NULL)
        return;
    scopy(msg, sizeof msg, svrName);
    e.evtNo = evtNo;
    e.evtMsg = msg;
    evtHandler((int32_t)serviceHandle, &e);
}

static Server *findServer(const char *name)
{
    for (int i = 0; name && i < MAX_SERVERS; i++)
        if (servers[i].used && strcmp(servers[i].name, name) == 0)
            return &servers[i];
    return NULL;
}

static Shape *findShape(Server *s, const char *name)
{
    for (int r = 0; s && r < MAX_REGIONS; r++)
        if (s->shapes[r].used && strcmp(s->shapes[r].name, name) == 0)
            return &s->shapes[r];
    return NULL;
}

static Shape *shapeByHandle(int64_t h, int32_t *region)
{
    for (int i = 0; h != 0 && i < MAX_SERVERS; i++)
        for (int r = 0; servers[i].used && r < MAX_REGIONS; r++)
            if (servers[i].shapes[r].used && servers[i].shapes[r].state >= VW_STATE_CREATED && servers[i].shapes[r].handle == h) {
                if (region)
                    *region = r;
                return &servers[i].shapes[r];
            }
    return NULL;
}

static Input *findInput(Server *s, const char *name)
{
    for (int i = 0; s && name && i < MAX_INPUTS; i++)
        if (s->inputs[i].used && strcmp(s->inputs[i].name, name) == 0)
            return &s->inputs[i];
    return NULL;
}

static Config *findConfig(const char *pc, const char *mac)
{
    for (int i = 0; i < MAX_CONFIGS; i++)
        if (configs[i].used && strcmp(configs[i].pc, pc ? pc : "") == 0 && strcmp(configs[i].mac, mac ? mac : "") == 0)
            return &configs[i];
    return NULL;
}

static Server *serverOfConfig(const Config *c)
{
    for (int i = 0; i < MAX_SERVERS; i++)
        if (servers[i].used && strcmp(servers[i].computer, c->pc) == 0 && strcmp(servers[i].mac, c->mac) == 0)
            return &servers[i];
    return NULL;
}

/* An input no shape maps any more goes back from mapped to ready. */
static void releaseInput(Server *s, const char *name)
{
    Input *in = findInput(s, name);
    if (in == NULL || in->state != STATE_MAPPED)
        return;
    for (int r = 0; r < MAX_REGIONS; r++)
        if (strcmp(s->shapes[r].input, in->name) == 0)
            return;
    in->state = STATE_READY;
}

/* ---- service ---- */

int32_t initVWService(const char *serviceName, HOST_APPLICATION_TYPE ApplicationType, int64_t *hvwsrv)
{
    (void)serviceName;
    (void)ApplicationType;
    if (hvwsrv == NULL)
        return SMIVW_PARAMETER_ERROR;
    lock();
    serviceHandle = ++lastHandle;
    *hvwsrv = serviceHandle;
    return done(SMIVW_SUCCESS);
}

int32_t CloseVWService(int64_t hvwsrv)
{
    lock();
    if (hvwsrv == 0 || hvwsrv != serviceHandle)
        return done(SMIVW_PARAMETER_ERROR);
    serviceHandle = 0;
    return done(SMIVW_SUCCESS);
}

int32_t RegisterEvtHandler(VWEventHandler handler)
{
    lock();
    evtHandler = handler;
    return done(SMIVW_SUCCESS);
}

int32_t SetLog(const char *logstr)
{
    (void)logstr;
    return SMIVW_SUCCESS;
}

/* Snapshot of every registered server with its shapes and inputs; the handle may be 0. */
int32_t QueryService(int64_t hvwsrv, SMIVW_SERVICE_INFO *info)
{
    (void)hvwsrv;
    if (info == NULL)
        return SMIVW_PARAMETER_ERROR;
    lock();
    memset(info, 0, sizeof *info);
    info->Ver = 1;
    snprintf(info->clientid, sizeof info->clientid, "smivw-client-%lld", (long long)serviceHandle);
    for (int i = 0, k = 0; i < MAX_SERVERS; i++) {
        Server *s = &servers[i];
        if (!s->used)
            continue;
        SMIVW_SVR_INFO *si = &info->vwSvrInfo[k++];
        scopy(si->vwServerName, sizeof si->vwServerName, s->name);
        scopy(si->ComputerName, sizeof si->ComputerName, s->computer);
        scopy(si->MacAddr, sizeof si->MacAddr, s->mac);
        scopy(si->IpAddr, sizeof si->IpAddr, s->ip);
        scopy(si->vwCfgName, sizeof si->vwCfgName, s->cfgName);
        scopy(si->vwDevcfgName, sizeof si->vwDevcfgName, s->devName);
        scopy(si->svrDescription, sizeof si->svrDescription, s->desc);
        si->state = s->state;
        si->deviceState = 0; /* VW_DEVICE_STATE_CONNECTED */
        si->InitialFlag = VW_SVR_INITIAL_COMPLETED;
        /* Reserved regions are not shapes yet: only configured and created ones are listed. */
        for (int r = 0; r < MAX_REGIONS && info->numVW < 16; r++) {
            Shape *sh = &s->shapes[r];
            if (!sh->used || sh->state < VW_STATE_CONFIGURED)
                continue;
            SMIVW_INFO *vi = &info->vwInfo[info->numVW++];
            scopy(vi->vwServerName, sizeof vi->vwServerName, s->name);
            memcpy(vi->vwName, sh->name, strlen(sh->name));
            scopy(vi->vwCfgName, sizeof vi->vwCfgName, s->cfgName);
            scopy(vi->vwDescription, sizeof vi->vwDescription, sh->desc);
            vi->regionIndex = r;
            vi->state = sh->state;
            vi->runState = sh->runState;
            vi->hVW = sh->handle;
        }
        for (int n = 0; n < MAX_INPUTS && info->numInput < 64; n++) {
            Input *in = &s->inputs[n];
            if (!in->used)
                continue;
            SMIVW_INPUT_INFO *ii = &info->vwInputInfo[info->numInput++];
            scopy(ii->name, sizeof ii->name, in->name);
            scopy(ii->description, sizeof ii->description, in->desc);
            scopy(ii->svrName, sizeof ii->svrName, s->name);
            ii->inputIndex = in->index;
            ii->state = in->state;
        }
    }
    return done(SMIVW_SUCCESS);
}

/* ---- servers ---- */

int32_t registerServer(const char *svrName, const uint8_t *computerName, const char *ipAddr, const char *macAddr, const char *pw, const char *desc)
{
    char pc[NAME_LEN + 1], name[NAME_LEN];
    Server *s = NULL;
    (void)pw; /* passwords are not checked */
    rdname(pc, computerName);
    lock();
    if (svrName == NULL || svrName[0] == 0 || pc[0] == 0 || ipAddr == NULL || ipAddr[0] == 0 || macAddr == NULL || macAddr[0] == 0)
        return done(SMIVW_PARAMETER_ERROR);
    if (findServer(svrName))
        return done(SMIVW_SERVER_ALREADY_EXIST);
    for (int i = 0; i < MAX_SERVERS && s == NULL; i++)
        if (!servers[i].used)
            s = &servers[i];
    if (s == NULL)
        return done(SMIVW_SERVER_TABLE_FULL);
    memset(s, 0, sizeof *s);
    s->used = 1;
    scopy(s->name, sizeof s->name, svrName);
    scopy(s->computer, sizeof s->computer, pc);
    scopy(s->ip, sizeof s->ip, ipAddr);
    scopy(s->mac, sizeof s->mac, macAddr);
    scopy(s->desc, sizeof s->desc, desc);
    Config *c = findConfig(s->computer, s->mac);
    if (c)
        scopy(s->cfgName, sizeof s->cfgName, c->head.cfgName);
    /* Its device box: VW-1BOX-4PORT, the port records as configDevice("VW-1BOX-4PORT") writes them. */
    scopy(s->devName, sizeof s->devName, "VW-1BOX-4PORT");
    s->numPorts = 4;
    for (int p = 0; p < 4; p++)
        s->ports[p] = (VW_VPORT){ .groupID = 1, .boardType = 2, .Port = p, .hor = 1920, .ver = 1080, .refreshRate = 60, .splitCol = 1, .splitRow = 1, .state = 1 };
    s->state = VW_SVR_STATE_CONNECTED;
    scopy(name, sizeof name, s->name);
    done(SMIVW_SUCCESS);
    /* A connected server is then checked (device and key state) by the SDK. */
    fire(EVT_CONNECTED, name);
    fire(EVT_CHECK_CONNECT, name);
    return SMIVW_SUCCESS;
}

int32_t unRegisterServer(const char *svrName, const uint8_t *computerName, const char *macAddr, const char *pw)
{
    char name[NAME_LEN];
    (void)computerName;
    (void)macAddr;
    (void)pw;
    lock();
    Server *s = findServer(svrName);
    if (s == NULL)
        return done(SMIVW_SERVER_NOT_EXIST);
    scopy(name, sizeof name, s->name);
    memset(s, 0, sizeof *s);
    done(SMIVW_SUCCESS);
    fire(EVT_SERVER_UNREGISTERED, name);
    return SMIVW_SUCCESS;
}

static int32_t setServerState(const char *svrName, int32_t state, int32_t evtNo)
{
    char name[NAME_LEN];
    lock();
    Server *s = findServer(svrName);
    if (s == NULL)
        return done(SMIVW_SERVER_NOT_EXIST);
    s->state = state;
    scopy(name, sizeof name, s->name);
    done(SMIVW_SUCCESS);
    fire(evtNo, name);
    if (evtNo == EVT_CONNECTED)
        fire(EVT_CHECK_CONNECT, name);
    return SMIVW_SUCCESS;
}

int32_t ConnectServer(const char *svrName)
{
    return setServerState(svrName, VW_SVR_STATE_CONNECTED, EVT_CONNECTED);
}

int32_t DisConnectServer(const char *svrName)
{
    return setServerState(svrName, VW_SVR_STATE_DISCONNECTED, EVT_DISCONNECT);
}

/* Licence (key) check: there is never a valid key. The key type (0, none) is below the
   application type, so the SDK reports KEY_TYPE_NOT_MATCH; no limits are granted either. */
int32_t getServerLicenseInfo(const char *svrName, SMIVW_LICENSE_INFO *licInfo)
{
    if (licInfo == NULL)
        return SMIVW_PARAMETER_ERROR;
    memset(licInfo, 0, sizeof *licInfo);
    licInfo->type = 0;
    licInfo->apptype = 1;
    lock();
    return done(findServer(svrName) ? SMIVW_SUCCESS : SMIVW_SERVER_NOT_EXIST);
}

int32_t enableSync(const char *svrName, int32_t flag)
{
    (void)flag;
    lock();
    return done(findServer(svrName) ? SMIVW_SUCCESS : SMIVW_SERVER_NOT_EXIST);
}

int32_t enableSync2(const char *pcName, const char *macAddr, int32_t flag)
{
    (void)pcName;
    (void)macAddr;
    (void)flag;
    return SMIVW_SUCCESS;
}

int32_t syncVWCfg(const char *svrName, const uint8_t *vwName, int32_t syncType)
{
    (void)vwName;
    (void)syncType;
    lock();
    return done(findServer(svrName) ? SMIVW_SUCCESS : SMIVW_SERVER_NOT_EXIST);
}

/* ---- device configuration: item 4 starts a device of `index` ports, item 5 sets port `index` ---- */

int32_t AddDeviceItemsToSvr(const char *svrName, const uint8_t *devCfgName, int32_t index, int32_t items, VW_VPORT *VPort)
{
    lock();
    Server *s = findServer(svrName);
    if (s == NULL)
        return done(SMIVW_SERVER_NOT_EXIST);
    if (items == 4 && index >= 0 && index <= MAX_PORTS) {
        rdname(s->devName, devCfgName);
        s->numPorts = index;
        memset(s->ports, 0, sizeof s->ports);
        return done(SMIVW_SUCCESS);
    }
    if (items == 5 && VPort && index >= 0 && index < s->numPorts) {
        s->ports[index] = *VPort;
        return done(SMIVW_SUCCESS);
    }
    return done(SMIVW_PARAMETER_ERROR);
}

int32_t QueryServerDeviceConfig(const char *svrName, SMIVW_SVR_DEVICE_CFG *devCfg)
{
    if (devCfg == NULL)
        return SMIVW_PARAMETER_ERROR;
    lock();
    Server *s = findServer(svrName);
    if (s == NULL)
        return done(SMIVW_SERVER_NOT_EXIST);
    if (s->devName[0] == 0)
        return done(SMIVW_CFG_NOT_FOUND);
    memset(devCfg, 0, sizeof *devCfg);
    scopy(devCfg->devCfgName, sizeof devCfg->devCfgName, s->devName);
    devCfg->portNums = s->numPorts;
    memcpy(devCfg->vport, s->ports, sizeof s->ports);
    return done(SMIVW_SUCCESS);
}

/* Panel types of the wall configuration stored for the server's PC and MAC. */
int32_t GetServerPanelTypeList(const char *svrName, SOLLAVIK_SVR_PANELTYPES_CFG *pPanelTypesCfg)
{
    if (pPanelTypesCfg == NULL)
        return SMIVW_PARAMETER_ERROR;
    lock();
    Server *s = findServer(svrName);
    if (s == NULL)
        return done(SMIVW_SERVER_NOT_EXIST);
    memset(pPanelTypesCfg, 0, sizeof *pPanelTypesCfg);
    Config *c = findConfig(s->computer, s->mac);
    if (c) {
        int n = c->head.numPanelType;
        if (n < 0)
            n = 0;
        if (n > MAX_TYPES)
            n = MAX_TYPES;
        pPanelTypesCfg->numPanelType = n;
        memcpy(pPanelTypesCfg->panelTypeList, c->types, n * sizeof(PANEL_TYPE));
    }
    return done(SMIVW_SUCCESS);
}

/* No panel is ever added to a panel region, so every slot is empty. */
int32_t GetVWServerPanelRegionItems(const char *svrName, int32_t index, VW_PANEL *panel)
{
    (void)panel;
    lock();
    if (findServer(svrName) == NULL)
        return done(SMIVW_SERVER_NOT_EXIST);
    if (index < 0 || index >= MAX_PANEL_MAPS)
        return done(SMIVW_PARAMETER_ERROR);
    return done(SMIVW_CANNOT_FIND_VW_SLOT);
}

/* ---- wall configuration items (target/source 1 = server) ----
   Write: 9 opens, 4 header, 7 views, 5 ports, 6 panel types, 8 panels, 10 commits under
   cfgName = MAC, devName = PC. Read: 9 selects by file = PC and cfgName = MAC, then 4/7/5/6/8 by
   index, 10 closes. */

/* A stored panel is given back with what was set on its shape after the configuration was written:
   the panel-port map (UpdatePanelPortMap) and the input mapping (mapVWToInput: source area = panel
   centre + offset; mapPanelToInputEx: the areas given), as the panel's first input map. */
static void replayPanel(const Config *c, VW_PANEL *p)
{
    Server *s = serverOfConfig(c);
    int i = p->panelIndex;
    if (s == NULL || p->shapeIndex < 0 || p->shapeIndex >= MAX_REGIONS || i < 0 || i >= MAX_PANEL_MAPS)
        return;
    Shape *sh = &s->shapes[p->shapeIndex];
    if (!sh->used || sh->state < VW_STATE_CREATED)
        return;
    if (sh->hasMap[i]) {
        p->portMap.portLogicalIndex = sh->map[i].portIndex;
        p->portMap.boxIndex = sh->map[i].boxIndex;
        p->portMap.portInboxIndex = sh->map[i].portBoxIndex;
        p->portMap.splitX = sh->map[i].splitX;
        p->portMap.splitY = sh->map[i].splitY;
    }
    Input *in = findInput(s, sh->input);
    if (in == NULL)
        return;
    INPUT_MAPPING *m = &p->InputMapCfg[0];
    m->mapFlag = 1;
    m->inputIndex = in->index;
    m->forceP2P = sh->inputP2P;
    if (sh->hasRect[i]) {
        m->sourceRect = sh->src[i];
        m->destRect = sh->dst[i];
    } else {
        int32_t w = 0, h = 0;
        if (p->typeIndx >= 0 && p->typeIndx < c->head.numPanelType && p->typeIndx < MAX_TYPES) {
            w = c->types[p->typeIndx].width;
            h = c->types[p->typeIndx].height;
            if (p->pos.angle == 90) {
                int32_t t = w;
                w = h;
                h = t;
            }
        }
        m->destRect = (RECTANGLE){ p->pos.x, p->pos.y, w, h };
        m->sourceRect = (RECTANGLE){ p->pos.x + sh->inputOffset.offsetX, p->pos.y + sh->inputOffset.offsetY, w, h };
    }
}

int32_t AddVWConfigItemsDB(int32_t targetType, const uint8_t *file, VW_CONFIG_INFO *pCfg, int32_t item, int32_t index,
                           VW_VIEW *pView, VW_VPORT *VPort, PANEL_TYPE *pPanelType, VW_PANEL *pPanel)
{
    (void)file;
    if (targetType != 1 || pCfg == NULL)
        return SMIVW_PARAMETER_ERROR;
    lock();
    if (item == 9) {
        memset(&pending, 0, sizeof pending);
        pendingOpen = 1;
        return done(SMIVW_SUCCESS);
    }
    if (!pendingOpen)
        return done(SMIVW_CFG_DATA_ERROR);
    switch (item) {
    case 4:
        pending.head = *pCfg;
        pending.head.pView = NULL;
        pending.head.pVport = NULL;
        pending.head.pPanelType = NULL;
        pending.head.pShape = NULL;
        return done(SMIVW_SUCCESS);
    case 7:
        if (pView == NULL || index < 0 || index >= MAX_VIEWS)
            return done(SMIVW_CFG_DATA_TOO_BIG);
        pending.views[index] = *pView;
        return done(SMIVW_SUCCESS);
    case 5:
        if (VPort == NULL || index < 0 || index >= MAX_PORTS)
            return done(SMIVW_CFG_DATA_TOO_BIG);
        pending.ports[index] = *VPort;
        return done(SMIVW_SUCCESS);
    case 6:
        if (pPanelType == NULL || index < 0 || index >= MAX_TYPES)
            return done(SMIVW_CFG_DATA_TOO_BIG);
        pending.types[index] = *pPanelType;
        pending.types[index].model[NAME_LEN - 1] = 0; /* kept as a terminated name */
        return done(SMIVW_SUCCESS);
    case 8:
        if (pPanel == NULL || index < 0 || index >= MAX_PANELS)
            return done(SMIVW_CFG_DATA_TOO_BIG);
        pending.panels[index] = *pPanel;
        pending.panels[index].gamma = NULL;
        return done(SMIVW_SUCCESS);
    case 10: {
        char pc[NAME_LEN], mac[NAME_LEN];
        scopy(pc, sizeof pc, pCfg->devName);
        scopy(mac, sizeof mac, pCfg->cfgName);
        Config *c = findConfig(pc, mac);
        for (int i = 0; i < MAX_CONFIGS && c == NULL; i++)
            if (!configs[i].used)
                c = &configs[i];
        if (c == NULL)
            return done(SMIVW_SERVER_TABLE_FULL);
        if (reading == c)
            reading = NULL;
        *c = pending;
        c->used = 1;
        scopy(c->pc, sizeof c->pc, pc);
        scopy(c->mac, sizeof c->mac, mac);
        pendingOpen = 0;
        for (int i = 0; i < MAX_SERVERS; i++)
            if (servers[i].used && strcmp(servers[i].computer, pc) == 0 && strcmp(servers[i].mac, mac) == 0)
                scopy(servers[i].cfgName, sizeof servers[i].cfgName, c->head.cfgName);
        return done(SMIVW_SUCCESS);
    }
    default:
        return done(SMIVW_PARAMETER_ERROR);
    }
}

int32_t GetVWConfigItemsDB(int32_t srcType, const char *file, VW_CONFIG_INFO *pCfg, int32_t item, int32_t index,
                           VW_VIEW *pView, VW_VPORT *pVPort, PANEL_TYPE *pPanelType, VW_PANEL *pShape)
{
    if (srcType != 1 || pCfg == NULL)
        return SMIVW_PARAMETER_ERROR;
    lock();
    if (item == 9) {
        reading = findConfig(file, pCfg->cfgName);
        return done(reading ? SMIVW_SUCCESS : SMIVW_CFG_NOT_FOUND);
    }
    if (item == 10) {
        reading = NULL;
        return done(SMIVW_SUCCESS);
    }
    if (reading == NULL)
        return done(SMIVW_CFG_NOT_FOUND);
    const VW_CONFIG_INFO *h = &reading->head;
    switch (item) {
    case 4:
        *pCfg = *h;
        return done(SMIVW_SUCCESS);
    case 7:
        if (pView == NULL || index < 0 || index >= h->numView || index >= MAX_VIEWS)
            return done(SMIVW_PARAMETER_ERROR);
        *pView = reading->views[index];
        return done(SMIVW_SUCCESS);
    case 5:
        if (pVPort == NULL || index < 0 || index >= h->numVPort || index >= MAX_PORTS)
            return done(SMIVW_PARAMETER_ERROR);
        *pVPort = reading->ports[index];
        return done(SMIVW_SUCCESS);
    case 6:
        if (pPanelType == NULL || index < 0 || index >= h->numPanelType || index >= MAX_TYPES)
            return done(SMIVW_PARAMETER_ERROR);
        *pPanelType = reading->types[index];
        return done(SMIVW_SUCCESS);
    case 8: {
        if (pShape == NULL || index < 0 || index >= h->numPanel || index >= MAX_PANELS)
            return done(SMIVW_PARAMETER_ERROR);
        VW_PANEL p = reading->panels[index];
        replayPanel(reading, &p);
        *pShape = p;
        return done(SMIVW_SUCCESS);
    }
    default:
        return done(SMIVW_PARAMETER_ERROR);
    }
}

/* ---- shapes (regions 0..3): reserved, configured, created ---- */

int32_t AllocVWRegionSpace(const char *svrName, int32_t regionID, const uint8_t *vwName, const char *description)
{
    char name[NAME_LEN + 1];
    rdname(name, vwName);
    lock();
    Server *s = findServer(svrName);
    if (s == NULL)
        return done(SMIVW_SERVER_NOT_EXIST);
    if (regionID < 0 || regionID >= MAX_REGIONS)
        return done(SMIVW_REGION_ID_OUT_OF_RANGE);
    if (name[0] == 0)
        return done(SMIVW_PARAMETER_ERROR);
    /* A region left reserved by an earlier allocation that was never configured is free again. */
    for (int r = 0; r < MAX_REGIONS; r++)
        if (s->shapes[r].used && s->shapes[r].state == SHAPE_RESERVED)
            memset(&s->shapes[r], 0, sizeof(Shape));
    if (s->shapes[regionID].used)
        return done(SMIVW_CANNOT_FIND_VW_SLOT);
    if (findShape(s, name))
        return done(SMIVW_VW_ALREADY_EXIST);
    Shape *sh = &s->shapes[regionID];
    sh->used = 1;
    sh->state = SHAPE_RESERVED;
    scopy(sh->name, sizeof sh->name, name);
    scopy(sh->desc, sizeof sh->desc, description);
    return done(SMIVW_SUCCESS);
}

int32_t ConfigVWShape(const char *svrName, const uint8_t *vwName, SMIVW_OWNER owner)
{
    char name[NAME_LEN + 1];
    (void)owner;
    rdname(name, vwName);
    lock();
    Server *s = findServer(svrName);
    if (s == NULL)
        return done(SMIVW_SERVER_NOT_EXIST);
    Shape *sh = findShape(s, name);
    if (sh == NULL)
        return done(SMIVW_CANNOT_FIND_VW);
    if (sh->state != SHAPE_RESERVED)
        return done(SMIVW_VW_ALREADY_CONFIGURED);
    sh->state = VW_STATE_CONFIGURED;
    return done(SMIVW_SUCCESS);
}

int32_t CreateVWShape(const char *svrName, const uint8_t *vwName, int64_t *vw)
{
    char name[NAME_LEN + 1];
    rdname(name, vwName);
    if (vw == NULL)
        return SMIVW_PARAMETER_ERROR;
    lock();
    Server *s = findServer(svrName);
    if (s == NULL)
        return done(SMIVW_SERVER_NOT_EXIST);
    Shape *sh = findShape(s, name);
    if (sh == NULL)
        return done(SMIVW_CANNOT_FIND_VW);
    if (sh->state == SHAPE_RESERVED)
        return done(SMIVW_VW_NOT_CONFIGURED);
    if (sh->state >= VW_STATE_CREATED)
        return done(SMIVW_VW_ALREADY_EXIST);
    sh->handle = ++lastHandle;
    sh->state = VW_STATE_CREATED;
    sh->runState = VW_STATE_CREATED;
    *vw = sh->handle;
    return done(SMIVW_SUCCESS);
}

/* Destroying takes the created shape back to configured: its handle, maps and preview go. */
int32_t DestoryVWShape(const char *svrName, const uint8_t *vwName)
{
    char name[NAME_LEN + 1];
    rdname(name, vwName);
    lock();
    Server *s = findServer(svrName);
    if (s == NULL)
        return done(SMIVW_SERVER_NOT_EXIST);
    Shape *sh = findShape(s, name);
    if (sh == NULL || sh->state < VW_STATE_CREATED)
        return done(SMIVW_CANNOT_FIND_VW);
    char input[NAME_LEN];
    scopy(input, sizeof input, sh->input);
    sh->state = VW_STATE_CONFIGURED;
    sh->handle = 0;
    sh->runState = 0;
    sh->input[0] = 0;
    releaseInput(s, input);
    sh->previewOn = 0;
    memset(sh->hasMap, 0, sizeof sh->hasMap);
    memset(sh->hasRect, 0, sizeof sh->hasRect);
    return done(SMIVW_SUCCESS);
}

int32_t UnConfigVWShape(const char *svrName, const uint8_t *vwName)
{
    char name[NAME_LEN + 1];
    rdname(name, vwName);
    lock();
    Server *s = findServer(svrName);
    if (s == NULL)
        return done(SMIVW_SERVER_NOT_EXIST);
    Shape *sh = findShape(s, name);
    if (sh == NULL)
        return done(SMIVW_CANNOT_FIND_VW);
    memset(sh, 0, sizeof *sh);
    return done(SMIVW_SUCCESS);
}

int32_t UpdateVWShapeName(const char *svrName, const uint8_t *vwName, const uint8_t *vwNewName)
{
    char name[NAME_LEN + 1], newName[NAME_LEN + 1];
    rdname(name, vwName);
    rdname(newName, vwNewName);
    lock();
    Server *s = findServer(svrName);
    if (s == NULL)
        return done(SMIVW_SERVER_NOT_EXIST);
    Shape *sh = findShape(s, name);
    if (sh == NULL)
        return done(SMIVW_CANNOT_FIND_VW);
    if (newName[0] == 0)
        return done(SMIVW_PARAMETER_ERROR);
    Shape *other = findShape(s, newName);
    if (other && other != sh)
        return done(SMIVW_VW_NAME_CONFILICT);
    scopy(sh->name, sizeof sh->name, newName);
    return done(SMIVW_SUCCESS);
}

int32_t StartRegion(int64_t vw)
{
    lock();
    Shape *sh = shapeByHandle(vw, NULL);
    if (sh == NULL)
        return done(SMIVW_CANNOT_FIND_VW);
    sh->runState = VW_STATE_RUNNING;
    return done(SMIVW_SUCCESS);
}

int32_t StopRegion(int64_t vw)
{
    lock();
    Shape *sh = shapeByHandle(vw, NULL);
    if (sh == NULL)
        return done(SMIVW_CANNOT_FIND_VW);
    sh->runState = VW_STATE_CREATED;
    return done(SMIVW_SUCCESS);
}

/* Panel to output port; portIndex -1 unmaps. */
int32_t UpdatePanelPortMap(int64_t vw, VW_PANEL_PORT_MAP panelMap)
{
    lock();
    Shape *sh = shapeByHandle(vw, NULL);
    if (sh == NULL)
        return done(SMIVW_CANNOT_FIND_VW);
    if (panelMap.panelIndex < 0 || panelMap.panelIndex >= MAX_PANEL_MAPS)
        return done(SMIVW_PARAMETER_ERROR);
    sh->map[panelMap.panelIndex] = panelMap;
    sh->hasMap[panelMap.panelIndex] = 1;
    return done(SMIVW_SUCCESS);
}

/* ---- inputs ---- */

int32_t ConfigInput(const char *svrName, const char *Inputname, const char *description, INPUT_TYPE InputType,
                    SMIVW_OWNER owner, VW_INPUT_PARAM InputParam, int32_t *InputIndex)
{
    if (Inputname == NULL || Inputname[0] == 0 || InputIndex == NULL)
        return SMIVW_PARAMETER_ERROR;
    lock();
    Server *s = findServer(svrName);
    if (s == NULL)
        return done(SMIVW_SERVER_NOT_EXIST);
    if (findInput(s, Inputname))
        return done(SMIVW_INPUT_ALREADY_CONFIGURED);
    /* The input index is the slot number. */
    for (int i = 0; i < MAX_INPUTS; i++) {
        Input *in = &s->inputs[i];
        if (in->used)
            continue;
        memset(in, 0, sizeof *in);
        in->used = 1;
        scopy(in->name, sizeof in->name, Inputname);
        scopy(in->desc, sizeof in->desc, description);
        in->index = i;
        in->state = STATE_DEFINED;
        in->type = InputType;
        in->owner = owner;
        in->param = InputParam;
        *InputIndex = i;
        return done(SMIVW_SUCCESS);
    }
    return done(SMIVW_INPUT_SLOT_FULL);
}

static int32_t setInputState(const char *svrName, const char *InputName, int32_t state, int drop)
{
    lock();
    Server *s = findServer(svrName);
    if (s == NULL)
        return done(SMIVW_SERVER_NOT_EXIST);
    Input *in = findInput(s, InputName);
    if (in == NULL)
        return done(SMIVW_CANNOT_FIND_INPUT);
    if (drop) {
        for (int r = 0; r < MAX_REGIONS; r++)
            if (strcmp(s->shapes[r].input, in->name) == 0) {
                s->shapes[r].input[0] = 0;
                memset(s->shapes[r].hasRect, 0, sizeof s->shapes[r].hasRect);
            }
        memset(in, 0, sizeof *in);
    } else {
        in->state = state;
    }
    return done(SMIVW_SUCCESS);
}

int32_t CreateInput(const char *svrName, const char *InputName)
{
    return setInputState(svrName, InputName, STATE_READY, 0);
}

int32_t DestoryInput(const char *svrName, const char *InputName)
{
    return setInputState(svrName, InputName, STATE_STOPED, 0);
}

int32_t DeleteInput(const char *svrName, const char *name)
{
    return setInputState(svrName, name, 0, 1);
}

int32_t GetServerVWInputItems(const char *svrName, const char *inputName, INPUT_TYPE *type, SMIVW_OWNER *owner, VW_INPUT_PARAM *InputParam)
{
    lock();
    Server *s = findServer(svrName);
    if (s == NULL)
        return done(SMIVW_SERVER_NOT_EXIST);
    Input *in = findInput(s, inputName);
    if (in == NULL)
        return done(SMIVW_CANNOT_FIND_INPUT);
    if (type)
        *type = in->type;
    if (owner)
        *owner = in->owner;
    if (InputParam)
        *InputParam = in->param;
    return done(SMIVW_SUCCESS);
}

/* No overlay content is ever created through the SDK. */
int32_t GetServerOverlayItems(const char *svrName, const char *overlayName, OVERLAY_CONTENT_PARAM *overlayParam)
{
    (void)overlayName;
    (void)overlayParam;
    lock();
    return done(findServer(svrName) ? SMIVW_CANNOT_FIND_OVERLAY : SMIVW_SERVER_NOT_EXIST);
}

/* Takes the input's source data (e.g. picture bytes); no device shows it, so it is only checked. */
int32_t SetInputSourceData(const char *svrName, const char *InputName, const uint8_t *pInputData, int32_t InputDataLen)
{
    if (InputDataLen < 0 || (InputDataLen > 0 && pInputData == NULL))
        return SMIVW_PARAMETER_ERROR;
    lock();
    Server *s = findServer(svrName);
    if (s == NULL)
        return done(SMIVW_SERVER_NOT_EXIST);
    return done(findInput(s, InputName) ? SMIVW_SUCCESS : SMIVW_CANNOT_FIND_INPUT);
}

/* Finds the created shape and the input named by a mapping call. */
static int32_t mapTarget(const char *svrName, const uint8_t *vwName, const char *InputName, Shape **sh, Input **in, Server **sv)
{
    char name[NAME_LEN + 1];
    rdname(name, vwName);
    *sv = findServer(svrName);
    if (*sv == NULL)
        return SMIVW_SERVER_NOT_EXIST;
    *sh = findShape(*sv, name);
    if (*sh == NULL || (*sh)->state < VW_STATE_CREATED)
        return SMIVW_CANNOT_FIND_VW;
    *in = findInput(*sv, InputName);
    if (*in == NULL)
        return SMIVW_CANNOT_FIND_INPUT;
    return SMIVW_SUCCESS;
}

/* Maps the whole shape (panelIndex -1) or one panel's areas to the input. */
static int32_t mapInput(const char *svrName, const uint8_t *vwName, const char *InputName, int32_t panelIndex,
                        OFFSET offset, RECTANGLE src, RECTANGLE dst, int32_t forceP2P)
{
    Shape *sh;
    Input *in;
    Server *sv;
    lock();
    int32_t r = mapTarget(svrName, vwName, InputName, &sh, &in, &sv);
    if (r != SMIVW_SUCCESS)
        return done(r);
    if (panelIndex >= MAX_PANEL_MAPS)
        return done(SMIVW_PARAMETER_ERROR);
    char old[NAME_LEN];
    scopy(old, sizeof old, sh->input);
    if (strcmp(old, in->name) != 0 || panelIndex < 0)
        memset(sh->hasRect, 0, sizeof sh->hasRect);
    if (panelIndex >= 0) {
        sh->src[panelIndex] = src;
        sh->dst[panelIndex] = dst;
        sh->hasRect[panelIndex] = 1;
    }
    scopy(sh->input, sizeof sh->input, in->name);
    sh->inputOffset = offset;
    sh->inputP2P = forceP2P;
    in->state = STATE_MAPPED;
    releaseInput(sv, old);
    return done(SMIVW_SUCCESS);
}

int32_t mapVWToInput(const char *svrName, const uint8_t *vwName, const char *InputName, OFFSET offsetInput, int32_t forceP2P)
{
    RECTANGLE none = { 0, 0, 0, 0 };
    return mapInput(svrName, vwName, InputName, -1, offsetInput, none, none, forceP2P);
}

int32_t mapPanelToInputEx(const char *svrName, const char *InputName, const uint8_t *vwName, int32_t panelIndex,
                          RECTANGLE srcRect, RECTANGLE dstRect, int32_t forceP2P)
{
    OFFSET zero = { 0, 0 };
    if (panelIndex < 0)
        return SMIVW_PARAMETER_ERROR;
    return mapInput(svrName, vwName, InputName, panelIndex, zero, srcRect, dstRect, forceP2P);
}

int32_t unmapVWToInput(const char *svrName, const uint8_t *vwName, const char *InputName)
{
    Shape *sh;
    Input *in;
    Server *sv;
    lock();
    int32_t r = mapTarget(svrName, vwName, InputName, &sh, &in, &sv);
    if (r != SMIVW_SUCCESS)
        return done(r);
    if (strcmp(sh->input, in->name) == 0) {
        sh->input[0] = 0;
        memset(sh->hasRect, 0, sizeof sh->hasRect);
    }
    releaseInput(sv, in->name);
    return done(SMIVW_SUCCESS);
}

int32_t updateVWPanelInfo(const char *svrName, const uint8_t *vwName, const char *InputName, int32_t paneIndex,
                          PANEL_POSITION PanelPos, OFFSET PanelSizeOffset)
{
    Shape *sh;
    Input *in;
    Server *sv;
    (void)paneIndex;
    (void)PanelPos;
    (void)PanelSizeOffset;
    lock();
    int32_t r = mapTarget(svrName, vwName, InputName, &sh, &in, &sv);
    /* A panel is fed only by the input its shape is mapped to. */
    if (r == SMIVW_SUCCESS && strcmp(sh->input, in->name) != 0)
        r = SMIVW_CANNOT_FIND_INPUT;
    return done(r);
}

/* ---- preview ----
   Data: int32 region, int32 count, then per panel {int32 panelIndex, int32 datalen, datalen bytes}.
   A rectangle preview gives one record; a panel preview one per listed panel. Each image is a
   PREVIEW_W x PREVIEW_H grey RGB picture. */

int32_t startGetVWPreviewImage(int64_t vw, PreviewSettings param)
{
    lock();
    Shape *sh = shapeByHandle(vw, NULL);
    if (sh == NULL)
        return done(SMIVW_CANNOT_FIND_VW);
    if (param.previewType < 0 || param.previewType > 1 || param.pnlListCount < 0 || param.pnlListCount > 128)
        return done(SMIVW_PREVIEW_PARAMETER_ERROR);
    sh->preview = param;
    sh->previewOn = 1;
    return done(SMIVW_SUCCESS);
}

int32_t stopGetVWPreviewImage(int64_t vw)
{
    lock();
    Shape *sh = shapeByHandle(vw, NULL);
    if (sh == NULL)
        return done(SMIVW_CANNOT_FIND_VW);
    sh->previewOn = 0;
    return done(SMIVW_SUCCESS);
}

int32_t getVWPreviewImage(int64_t vw, uint8_t *pBufferData, int32_t bufferSize)
{
    const int32_t len = PREVIEW_W * PREVIEW_H * 3;
    int32_t region = 0;
    lock();
    Shape *sh = shapeByHandle(vw, &region);
    if (sh == NULL)
        return done(SMIVW_CANNOT_FIND_VW);
    if (!sh->previewOn)
        return done(SMIVW_PREVIEW_ERROR_IN_STOP_STATE);
    int32_t count = sh->preview.previewType == 0 ? 1 : sh->preview.pnlListCount;
    if (count == 0)
        return done(SMIVW_PREVIEW_NODATA);
    if (pBufferData == NULL || (int64_t)bufferSize < 8 + (int64_t)count * (8 + len))
        return done(SMIVW_PREVIEW_BUFFER_TOO_SMALL);
    uint8_t *p = pBufferData;
    memcpy(p, &region, 4);
    memcpy(p + 4, &count, 4);
    p += 8;
    for (int32_t i = 0; i < count; i++) {
        int32_t panel = sh->preview.previewType == 0 ? 0 : sh->preview.pnlList[i];
        memcpy(p, &panel, 4);
        memcpy(p + 4, &len, 4);
        memset(p + 8, 0x80, (size_t)len);
        p += 8 + len;
    }
    return done(SMIVW_SUCCESS);
}
