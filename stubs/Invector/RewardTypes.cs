// Stand-in for the Invector kit's reward types, which the scripts use for this game's boosters.
namespace Invector
{
    public enum RewardType { AddTime, Magnifier, SlowMotion, Hint, LevelTimeUp }
}

namespace Invector.v3rdParty.RewardManger
{
    public static class RewardedTypes
    {
        public const int Standard = 6;
    }
}
