/*
 * Where a character is placed: the game, the attic or a shop.
 */
namespace DRARITEC.Patrol.Interactivity.Character
{
    public enum CharacterPlace
    {
        Game,
        Attic,
        Shop
    }
}
