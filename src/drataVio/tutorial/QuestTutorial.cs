/*
 * Quest guidance panel that follows changes to the user model. It shows the first tracked quest
 * from a fixed list of quest ids, and its button jumps to the screen for that quest's next
 * objective. Each User.Changed event hides the panel, then, unless the intro is running, checks
 * quest ids 20, 21, 22 and 24 in that order and refreshes and shows the first tracked one found.
 * If none is tracked, the handler unsubscribes itself and stops reacting to user changes. The
 * button runs whatever action Refresh last stored.
 */
using System;
using System.Collections.Generic;
using drataVio.core.actions;
using drataVio.models;
using prefabs;
using scene;
using scene.ui;
using UnityEngine;
using UnityEngine.UI;
using models;

namespace drataVio.tutorial
{
    public class QuestTutorial : MonoBehaviour
    {
        [SerializeField] private Text _caption;
        [SerializeField] private Text _objective;
        [SerializeField] private Button _button;

        /// <summary>
        /// Set by Refresh and null until a quest has been shown; while null, button clicks do
        /// nothing.
        /// </summary>
        private Action _currentAction;

        private void Awake()
        {
            _button.onClick.AddListener(OnButtonClick);
            // User.Changed is static, so this subscription would outlive the panel without the
            // removal in OnDestroy.
            User.Changed += OnUserChanged;
        }

        private void OnDestroy()
        {
            // Harmless even when OnUserChanged has already detached itself, since removing an
            // absent handler from a C# event does nothing.
            User.Changed -= OnUserChanged;
        }

        /// <summary>
        /// Requests the duel opponent using _button for the action. It then opens the running
        /// battle if one is active, and the PvP details page otherwise. Objective action 24 calls
        /// this through Controllers.questTutorial.
        /// </summary>
        public void ShowPvp()
        {
            new GetDuelOpponent(new ActionButton(_button)).Run(
                result =>
                {
                    if (result.duel.IsBattleActive())
                    {
                        Controllers.battle.ShowBattlePlay(result.duel.GetActiveBattle().battleID);
                    }
                    else
                    {
                        Window.Show<PvPDetailsPage>(p => p.UpdateData(result.duel));
                    }
                });
        }

        private void OnButtonClick()
        {
            if (_currentAction != null)
            {
                _currentAction();
            }
        }

        private void OnUserChanged()
        {
            // Hiding and disabling first means every path that shows no quest, including the intro
            // case, leaves the panel inactive.
            gameObject.SetActive(false);
            _button.enabled = false;

            if (Controllers.intro.IsRunning())
            {
                return;
            }

            foreach (int qid in QUEST_IDS)
            {
                //find the first of the QUEST_IDS among the user's quests
                User.UserQuest quest = Array.Find(Models.user.quests, q => q.questID == qid && q.tracked);

                //show the next quest
                if (quest != null)
                {
                    Refresh(quest);
                    gameObject.SetActive(true);
                    _button.enabled = true;
                    return;
                }
            }

            //cleanup
            User.Changed -= OnUserChanged;
        }

        /// <summary>
        /// Order decides priority: if quests 22 and 24 are both tracked, 22 is shown.
        /// </summary>
        private static readonly int[] QUEST_IDS = new[] {20, 21, 22, 24};

        /// <summary>
        /// Keyed by objective id, not quest id. Refresh indexes this directly, so every objective a
        /// listed quest can reach needs an entry here.
        /// </summary>
        private static readonly Dictionary<int, Action> OBJECTIVE_ACTIONS = new Dictionary<int, Action>
        {
            {20, () => Window.Show<BuildingUpgradePage>(p => p.SetType("blacksmith"))},
            {21, () => Window.Show<BuildingUpgradePage>(p => p.SetType("fisherman"))},
            {25, () => Window.Show<BuildingUpgradePage>(p => p.SetType("main"))},
            {24, () => Controllers.questTutorial.ShowPvp()},
            {22, () => Controllers.map.ShowIterationRegion()},
            {26, () => Fullscreen.Show<OutpostsPageController>()},
            {27, () => Window.Show<BuildingUpgradePage>(p => p.SetType(Models.map.GetFirstAssignedOutpostType()))},
            {28, () => Fullscreen.Show<OutpostsPageController>(p => p.SetType(Models.map.GetFirstAssignedOutpostType()))},
            {29, () => Fullscreen.Show<OutpostsPageController>(p => p.SetType(Models.map.GetFirstAssignedOutpostType()))},
            {36, () => Window.Show<BuildingUpgradePage>(p => p.SetType("barracks"))},
            {38, () => Window.Show<BuildingUpgradePage>(p => p.SetType("trainingGrounds"))},
            {39, () => UiController.headUpDisplay.ShowDefense()},
            {40, () => Fullscreen.Show<Training>()},
        };

        private void Refresh(User.UserQuest quest)
        {
            _caption.text = Models.i18n.Get("quest." + quest.questID);

            // A finished quest only needs its reward collected, so the text turns green and the
            // button opens the quest list instead of an objective screen.
            if (quest.completed)
            {
                _objective.color = VikColor.GREEN;
                _objective.text = Models.i18n.Get("get_your_quest_reward");
                _currentAction = Fullscreen.Show<Quests>;
                return;
            }

            // For an unfinished quest, the button follows the action mapped to its next
            // objective's id.
            User.UserQuest.QuestObjective objective = quest.GetNextObjective();
            _objective.color = VikColor.WHITE;
            _objective.text = objective.description;
            _currentAction = OBJECTIVE_ACTIONS[objective.objectiveID];
        }
    }
}
