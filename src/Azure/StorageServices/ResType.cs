/*
 * Lists two resource kinds, container and blob, with lowercase member names.
 */
namespace Azure.StorageServices
{
    public enum ResType
    {
        container,
        blob,
    }
}
