/*
 * Maps AchievementID values to fixed upper-case string keys; for example, CompetentPorridgeEater
 * becomes ACHIEVEMENT_ID_COMPETENT_PORRIDGE_EATER. Six minigame families each have Competent,
 * Veteran and Olympian tiers. After them come six standalone achievements, for 24 listed cases in
 * all. The mapping is pure and keeps no state, so it can be called at any time.
 */
namespace com.galdeno.santaquest.shared
{
    public static class AchievementIDUtils
    {
        /// <summary>
        /// Works as a single switch with one literal per case. A new enum value needs its own case
        /// here to get a key. Any value without a case falls to the default and returns null, so
        /// callers get null instead of a key.
        /// </summary>
        public static string ToString(AchievementID achievementID)
        {
            switch (achievementID)
            {
                case AchievementID.CompetentPorridgeEater:
                    return "ACHIEVEMENT_ID_COMPETENT_PORRIDGE_EATER";
                case AchievementID.VeteranPorridgeEater:
                    return "ACHIEVEMENT_ID_VETERAN_PORRIDGE_EATER";
                case AchievementID.OlympianPorridgeEater:
                    return "ACHIEVEMENT_ID_OLYMPIAN_PORRIDGE_EATER";

                case AchievementID.CompetentCandyCaneWalker:
                    return "ACHIEVEMENT_ID_COMPETENT_CANDY_CANE_WALKER";
                case AchievementID.VeteranCandyCaneWalker:
                    return "ACHIEVEMENT_ID_VETERAN_CANDY_CANE_WALKER";
                case AchievementID.OlympianCandyCaneWalker:
                    return "ACHIEVEMENT_ID_OLYMPIAN_CANDY_CANE_WALKER";

                case AchievementID.CompetentSantaDancer:
                    return "ACHIEVEMENT_ID_COMPETENT_SANTA_DANCER";
                case AchievementID.VeteranSantaDancer:
                    return "ACHIEVEMENT_ID_VETERAN_SANTA_DANCER";
                case AchievementID.OlympianSantaDancer:
                    return "ACHIEVEMENT_ID_OLYMPIAN_SANTA_DANCER";

                case AchievementID.CompetentReindeerRider:
                    return "ACHIEVEMENT_ID_COMPETENT_REINDEER_RIDER";
                case AchievementID.VeteranReindeerRider:
                    return "ACHIEVEMENT_ID_VETERAN_REINDEER_RIDER";
                case AchievementID.OlympianReindeerRider:
                    return "ACHIEVEMENT_ID_OLYMPIAN_REINDEER_RIDER";

                case AchievementID.CompetentSledSlider:
                    return "ACHIEVEMENT_ID_COMPETENT_SLED_SLIDER";
                case AchievementID.VeteranSledSlider:
                    return "ACHIEVEMENT_ID_VETERAN_SLED_SLIDER";
                case AchievementID.OlympianSledSlider:
                    return "ACHIEVEMENT_ID_OLYMPIAN_SLED_SLIDER";

                case AchievementID.CompetentPresentStacker:
                    return "ACHIEVEMENT_ID_COMPETENT_PRESENT_STACKER";
                case AchievementID.VeteranPresentStacker:
                    return "ACHIEVEMENT_ID_VETERAN_PRESENT_STACKER";
                case AchievementID.OlympianPresentStacker:
                    return "ACHIEVEMENT_ID_OLYMPIAN_PRESENT_STACKER";

                // Standalone achievements follow: one key each, with no Competent, Veteran or
                // Olympian tiers.
                case AchievementID.EatEmAndSanta:
                    return "ACHIEVEMENT_ID_EAT_EM_AND_SANTA";
                case AchievementID.WalkTheLine:
                    return "ACHIEVEMENT_ID_WALK_THE_LINE";
                case AchievementID.SantaNightFever:
                    return "ACHIEVEMENT_ID_SANTA_NIGHT_FEVER";
                case AchievementID.BareBackRiding:
                    return "ACHIEVEMENT_ID_BARE_BACK_RIDING";
                case AchievementID.SledAlive:
                    return "ACHIEVEMENT_ID_SLED_ALIVE";
                case AchievementID.CatchMeIfYouCan:
                    return "ACHIEVEMENT_ID_CATCH_ME_IF_YOU_CAN";
                // Values not listed above, including integers cast to AchievementID that name no
                // member, yield null instead of throwing.
                default:
                    return null;
            }
        }
    }
}
