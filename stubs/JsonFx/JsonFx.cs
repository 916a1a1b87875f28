// Stands in for the JsonFx library: the game only imports its namespace.
namespace Pathfinding.Serialization.JsonFx
{
}
