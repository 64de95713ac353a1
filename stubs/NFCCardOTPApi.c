/*
 * Stand-in for the NFC reader and its one-time-password token, in place of the reader maker's
 * NFCCardOTPApi library, which is not to be had here. It is not the maker's library: one reader,
 * one token, its state kept in this process, and only the entry points the program calls.
 *
 * The token lies on the reader while NFC_TOKEN_SERIAL is set; its value is the token's serial.
 * Build: gcc -shared -fPIC -o libNFCCardOTPApi.so NFCCardOTPApi.c -lcrypto
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <openssl/evp.h>
#include <openssl/hmac.h>
#include <openssl/rand.h>

#define NFCOTPCOMM_SUCC 0xAA
#define NFCOTPCOMM_ERR_SDCONNECT 0x10030011
#define NFCOTPCOMM_ERR_RXREER 0x10020010
#define NFCOTPCOMM_ERR_HEXTOBYTES 0x10020016
#define NFCOTPCOMM_ERR_PARAMS 0x10050010

static const char READER_NAME[] = "NFC OTP Reader (stand-in)";

static uint8_t seedBytes[64];
static size_t seedLen;
static uint32_t period = 30;
static uint32_t digits;

/* The serial of the token on the reader, or NULL when there is none. */
static const char *token(const char *readers)
{
    if (readers == NULL || strcmp(readers, READER_NAME) != 0)
        return NULL;
    return getenv("NFC_TOKEN_SERIAL");
}

int ListDevices(uint8_t *readers, uint32_t buffsize)
{
    if (buffsize < sizeof READER_NAME)
        return NFCOTPCOMM_ERR_PARAMS;
    memcpy(readers, READER_NAME, sizeof READER_NAME);
    return NFCOTPCOMM_SUCC;
}

uint32_t readTokenSN(const char *readers, uint8_t *serial)
{
    const char *tokenSerial = token(readers);
    if (tokenSerial == NULL)
        return NFCOTPCOMM_ERR_SDCONNECT;
    snprintf((char *)serial, 16, "%s", tokenSerial);
    return NFCOTPCOMM_SUCC;
}

int readTokenInfo(const char *readers, uint8_t *rnd, uint8_t *alg, uint32_t *nInterval,
                  uint8_t *rtcType, uint8_t *versions, uint8_t *smallVer)
{
    if (token(readers) == NULL)
        return NFCOTPCOMM_ERR_SDCONNECT;
    RAND_bytes(rnd, 1);
    alg[0] = 0;
    nInterval[0] = period;
    rtcType[0] = 0;
    versions[0] = 1;
    smallVer[0] = 0;
    return NFCOTPCOMM_SUCC;
}

int burnSeed(const char *readers, const char *seed, uint32_t nPeriod, uint32_t nOtpLen, uint8_t rnd)
{
    size_t len = strlen(seed);
    (void)rnd;

    if (token(readers) == NULL)
        return NFCOTPCOMM_ERR_SDCONNECT;
    if (len == 0 || len % 2 != 0 || len / 2 > sizeof seedBytes || strspn(seed, "0123456789abcdefABCDEF") != len)
        return NFCOTPCOMM_ERR_HEXTOBYTES;
    if (nPeriod == 0 || nOtpLen < 1 || nOtpLen > 9)
        return NFCOTPCOMM_ERR_PARAMS;
    for (size_t i = 0; i < len / 2; i++)
        sscanf(seed + 2 * i, "%2hhx", &seedBytes[i]);
    seedLen = len / 2;
    period = nPeriod;
    digits = nOtpLen;
    return NFCOTPCOMM_SUCC;
}

/* RFC 6238 TOTP with HMAC-SHA1 over the big-endian count of periods since 1970. */
int readTokenOTP(const char *readers, uint8_t rtcType, uint8_t *otp, uint32_t *nOtpLen,
                 uint32_t *nInterval, uint32_t *tkTime)
{
    uint8_t counter[8];
    uint8_t hash[EVP_MAX_MD_SIZE];
    unsigned int hashLen = 0;
    uint32_t now = (uint32_t)time(NULL);
    uint64_t steps = now / period;
    (void)rtcType;

    if (token(readers) == NULL)
        return NFCOTPCOMM_ERR_SDCONNECT;
    if (seedLen == 0)
        return NFCOTPCOMM_ERR_RXREER;
    for (int i = 7; i >= 0; i--, steps >>= 8)
        counter[i] = (uint8_t)steps;
    HMAC(EVP_sha1(), seedBytes, (int)seedLen, counter, sizeof counter, hash, &hashLen);

    int offset = hash[hashLen - 1] & 0x0F;
    uint32_t code = ((uint32_t)(hash[offset] & 0x7F) << 24) | ((uint32_t)hash[offset + 1] << 16)
                    | ((uint32_t)hash[offset + 2] << 8) | hash[offset + 3];
    uint32_t modulus = 1;
    for (uint32_t i = 0; i < digits; i++)
        modulus *= 10;

    char text[16];
    snprintf(text, sizeof text, "%0*u", (int)digits, code % modulus);
    memcpy(otp, text, digits);
    nOtpLen[0] = digits;
    nInterval[0] = period;
    tkTime[0] = now;
    return NFCOTPCOMM_SUCC;
}
