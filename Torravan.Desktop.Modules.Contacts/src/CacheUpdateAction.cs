/*
 * Enumerates the three kinds of change a cache entry can undergo.
 */
namespace Torravan.Desktop.Modules.Contacts
{
    enum CacheUpdateAction { Create, Update, Delete }
}
