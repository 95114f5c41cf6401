using RoR2;
using RoR2.Achievements;

namespace HornetMod.Modules.Achievements
{
    // granted when a run ends in a win or an obliteration, played as the required body, on a
    // difficulty whose coefficient is at least the required one
    public abstract class BaseMasteryAchievement : BaseAchievement
    {
        public abstract string RequiredCharacterBody { get; }

        public abstract float RequiredDifficultyCoefficient { get; }

        public override void OnInstall()
        {
            base.OnInstall();
            Run.onClientGameOverGlobal += OnClientGameOverGlobal;
        }

        public override void OnUninstall()
        {
            Run.onClientGameOverGlobal -= OnClientGameOverGlobal;
            base.OnUninstall();
        }

        private void OnClientGameOverGlobal(Run run, RunReport runReport)
        {
            if (!runReport.gameEnding) return;
            if (!runReport.gameEnding.isWin && runReport.gameEnding != RoR2Content.GameEndings.ObliterationEnding) return;

            CharacterBody body = localUser.cachedBody;
            if (!body || body.bodyIndex != BodyCatalog.FindBodyIndex(RequiredCharacterBody)) return;

            if (DifficultyCatalog.GetDifficultyDef(run.selectedDifficulty).scalingValue >= RequiredDifficultyCoefficient)
            {
                Grant();
            }
        }
    }
}
