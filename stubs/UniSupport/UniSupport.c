/* Stand-in for UniSupport.dll, the maker's native library behind WebCom (Syvelia.Utility).
 * Sign-in and licence services are not rebuilt here: login, logout, the three licence file
 * requests and the latest-version query always refuse and leave an error text. A handle per
 * create keeps the host, the last error, the timeout, the wait time and the account.
 * Built by DeskMonix.csproj with gcc as libUniSupport.so, which Mono finds for "UniSupport.dll". */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct {
    char host[256];
    char error[512];
    int timeout;
    double waittime;
    char account[128];
    char password[128];
} Webcom;

static void copy(char *dest, size_t size, const char *src)
{
    snprintf(dest, size, "%s", src ? src : "");
}

static int refuse(Webcom *w, const char *what)
{
    snprintf(w->error, sizeof w->error, "%s失败：此处没有登录与授权服务", what);
    return 0;
}

void *uniCreateWebcom(const char *strHost, int timeout)
{
    Webcom *w = calloc(1, sizeof(Webcom));
    copy(w->host, sizeof w->host, strHost);
    w->timeout = timeout;
    return w;
}

void uniDestroyWebcom(Webcom *w)
{
    free(w);
}

/* Returns the length the text needs with its terminator; copies it when a buffer is given. */
int uniWebcomGetLastError(Webcom *w, char *strOut, int size)
{
    int len = (int)strlen(w->error);
    if (len == 0)
        return 0;
    if (strOut != NULL && size > 0)
        copy(strOut, (size_t)size, w->error);
    return len + 1;
}

void uniWebcomSetTimeOut(Webcom *w, int timeout) { w->timeout = timeout; }

void uniWebcomSetWaitTime(Webcom *w, double waittime) { w->waittime = waittime; }

void uniWebcomSetUserAccount(Webcom *w, const char *strAccount, const char *strPassword)
{
    copy(w->account, sizeof w->account, strAccount);
    copy(w->password, sizeof w->password, strPassword);
}

/* Nothing runs in the background, so there is nothing to cancel. */
void uniWebcomCancelTransact(Webcom *w) { (void)w; }

int uniWebcomLoginAdcomCloud(Webcom *w, const char *strAccount, const char *strPassword)
{
    copy(w->account, sizeof w->account, strAccount);
    copy(w->password, sizeof w->password, strPassword);
    return refuse(w, "登录");
}

int uniWebcomLogoutAdcomCloud(Webcom *w, const char *strAccount, const char *strPassword)
{
    return refuse(w, "注销");
}

int uniWebcomRequestAuthorizeFileAdv(Webcom *w, int appId, const char *strProductCode, const char *strVerifyCode,
    const char *strMachineCode, const char *strDiskCode, const char *strCameraCode, const char *strMotionCode,
    const char *strDestFile)
{
    return refuse(w, "申请授权文件");
}

int uniWebcomRequestAuthorizeFileGene(Webcom *w, int accId, int pin, const char *strDestFile)
{
    return refuse(w, "申请加密狗授权文件");
}

int uniWebcomRequestAuthorizeFileTrial(Webcom *w, int customId, int trialDays, const char *strDestFile)
{
    return refuse(w, "申请试用授权文件");
}

int uniWebcomGetLatestVersion(Webcom *w, int appId, const char *strLicenceCode, int *pMain, int *pSub, int *pMini)
{
    return refuse(w, "查询最新版本");
}
