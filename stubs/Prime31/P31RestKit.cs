// Stands in for Prime31's P31RestKit library: the game only imports its namespace.
namespace P31RestKit
{
}
