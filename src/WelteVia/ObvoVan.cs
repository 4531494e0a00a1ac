// The namespace five NET serializers import; no name in them resolves through it.
namespace ObvoVan
{
}
