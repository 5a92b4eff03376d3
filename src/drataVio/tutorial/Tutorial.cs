/*
 * Static registry that lazily builds one shared instance of each tutorial step, keyed by stepName,
 * and hands them out through one accessor per step. Every public entry calls Init first, so the
 * dictionary exists before it is used. Step throws for an unregistered name. Reset removes each
 * registered step's local DataStore flag.
 */
using System.Collections.Generic;
using drataVio.core;
using drataVio.models;

namespace drataVio.tutorial
{
    class Tutorial
    {
        private static bool _initialized = false;
        private static Dictionary<string, ATutorialStep> _steps;

        private static void Init()
        {
            if (_initialized)
            {
                return;
            }

            // Twelve steps are registered here, and their stepName values must all differ, because
            // a duplicate key makes this collection initializer throw. Each constructor reads
            // Models.i18n, so step texts are fixed when this first runs.
            _steps = new Dictionary<string, ATutorialStep>
            {
                {GroupWarSectorSolo.stepName, new GroupWarSectorSolo()},
                {GroupWarSectorGrouped.stepName, new GroupWarSectorGrouped()},

                {ShopHint.stepName, new ShopHint()},
                {EnergyHint.stepName, new EnergyHint()},
                {NoTrainingGroundsHint.stepName, new NoTrainingGroundsHint()},
                {TrainingHint.stepName, new TrainingHint()},
                {OutpostHint.stepName, new OutpostHint()},
                {ClanTentReadyHint.stepName, new ClanTentReadyHint()},
                {GroupNoClanTentHint.stepName, new GroupNoClanTentHint()},
                {PVPHint.stepName, new PVPHint()},
                {AvatarHint.stepName, new AvatarHint()},
                {ProfileHint.stepName, new ProfileHint()}
            };

            _initialized = true;
        }

        private static ATutorialStep Step(string stepName)
        {
            Init();

            // Only reachable through the accessors below, so this fires only if a registered name
            // and an accessor's stepName disagree.
            if (!_steps.ContainsKey(stepName))
            {
                throw new System.Exception("illegal tutorial step called: " + stepName);
            }
            return _steps[stepName];
        }

        public static void Reset()
        {
            Init();

            foreach (var step in _steps)
            {
                // Only the local flag is deleted; names already in Models.user.tutorial still make
                // IsCompleted return true.
                DataStore.DeleteKey(step.Key);
            }
        }

        /// <summary>
        /// Each accessor returns the same cached instance on every call, so state set on a step
        /// persists between calls.
        /// </summary>
        public static ATutorialStep GroupWarSectorSoloStep()
        {
            return Step(GroupWarSectorSolo.stepName);
        }

        public static ATutorialStep GroupWarSectorGroupedStep()
        {
            return Step(GroupWarSectorGrouped.stepName);
        }

        public static ATutorialStep ShopStep()
        {
            return Step(ShopHint.stepName);
        }

        public static ATutorialStep EnergyStep()
        {
            return Step(EnergyHint.stepName);
        }

        public static ATutorialStep NoTrainingGroundsStep()
        {
            return Step(NoTrainingGroundsHint.stepName);
        }

        public static ATutorialStep TrainingStep()
        {
            return Step(TrainingHint.stepName);
        }

        public static ATutorialStep OutpostStep()
        {
            return Step(OutpostHint.stepName);
        }

        public static ATutorialStep ClanTentReadyStep()
        {
            return Step(ClanTentReadyHint.stepName);
        }

        public static ATutorialStep GroupNoClanTentStep()
        {
            return Step(GroupNoClanTentHint.stepName);
        }

        public static ATutorialStep PVPStep()
        {
            return Step(PVPHint.stepName);
        }

        public static ATutorialStep AvatarStep()
        {
            return Step(AvatarHint.stepName);
        }

        public static ATutorialStep ProfileStep()
        {
            return Step(ProfileHint.stepName);
        }
    }
}
