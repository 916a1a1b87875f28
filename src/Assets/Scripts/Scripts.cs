// The namespace of the game's Assets/Scripts folder, which GameEngine/GameEngine.cs imports; nothing of the game is in it.
namespace Scripts
{
}
