/*
 * Declares the game's achievements as plain enum members: three tiers for each of six mini-games,
 * then six further achievements.
 */
namespace com.galdeno.santaquest.shared
{
    /// <summary>
    /// Every achievement, in the order AchievementIDUtils maps them to their platform names.
    /// </summary>
    public enum AchievementID
    {
        /// <summary>
        /// Members take implicit values counting up from 0 in declaration order, so inserting or
        /// reordering one changes the value of every member after it.
        /// </summary>
        CompetentPorridgeEater,
        VeteranPorridgeEater,
        OlympianPorridgeEater,

        CompetentCandyCaneWalker,
        VeteranCandyCaneWalker,
        OlympianCandyCaneWalker,

        CompetentSantaDancer,
        VeteranSantaDancer,
        OlympianSantaDancer,

        CompetentReindeerRider,
        VeteranReindeerRider,
        OlympianReindeerRider,

        CompetentSledSlider,
        VeteranSledSlider,
        OlympianSledSlider,

        CompetentPresentStacker,
        VeteranPresentStacker,
        OlympianPresentStacker,

        EatEmAndSanta,
        WalkTheLine,
        SantaNightFever,
        BareBackRiding,
        SledAlive,
        CatchMeIfYouCan
    }
}
