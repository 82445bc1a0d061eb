/*
 * The two phases a map can be in: a fight or a shop.
 */
namespace Game
{
    public enum MapPhases
    {
        STATE_FIGHT,
        STATE_SHOP
    }
}
