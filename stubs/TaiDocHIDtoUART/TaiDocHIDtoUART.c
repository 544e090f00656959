/* Stand-in for the meter maker's native HID-to-UART library, not the maker's code: it counts the
   HID devices with a vendor and product id under sysfs. The root is SYSFS_ROOT, default /sys. */
#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>

int HidUart_GetNumDevices(unsigned int *numDevices, unsigned short vid, unsigned short pid)
{
    const char *root = getenv("SYSFS_ROOT");
    char path[4096];
    unsigned int bus, deviceVid, devicePid, number;
    struct dirent *entry;
    DIR *dir;

    if (numDevices == NULL)
        return 1;
    *numDevices = 0;
    /* Entries are named bus:vendor:product.number, such as 0003:10C4:EA80.0001. */
    snprintf(path, sizeof path, "%s/bus/hid/devices", root != NULL && *root != '\0' ? root : "/sys");
    dir = opendir(path);
    if (dir == NULL)
        return 0;
    while ((entry = readdir(dir)) != NULL)
        if (sscanf(entry->d_name, "%x:%x:%x.%x", &bus, &deviceVid, &devicePid, &number) == 4
            && deviceVid == vid && devicePid == pid)
            (*numDevices)++;
    closedir(dir);
    return 0;
}
