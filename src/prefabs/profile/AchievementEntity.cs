/*
 * Fills one achievement card from the configured Achievement and, if the user has a record for it
 * in Models.user.achievements, from that record's stage, progress and completion date. With a
 * record, the texts describe the reached stage, while the score text and reward describe the next
 * one. Without a record, the stage 0 texts and an empty bar are shown. The reward box is shown
 * only for a positive reward.
 */
using drataVio.models;
using static drataVio.models.Constants;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.profile
{
    public class AchievementEntity : MonoBehaviour
    {
        public GameObject _content;
        public Image _imgAchievement;
        public Text _textTitle;
        public Text _textDate;
        public Text _textDescription;
        public GameObject _rewardContainer;
        public Image _imgReward;
        public Text _textRewardVal;
        public Text _textRewardScore;
        public Slider _progress;
        public Text _textProgress;

        public void SetData(Achievement conAcv)
        {
            _imgAchievement.sprite = conAcv.GetIcon();

            int reward;

            if (Models.user.achievements.TryGetValue(conAcv.acvID, out var userAcv))
            {
                // A record without a completion date shows an empty date; otherwise the date is
                // converted to local time and printed in short date form.
                _textDate.text = userAcv.dtDone?.ToLocalTime().ToString("d") ?? "";
                _textTitle.text = conAcv.GetTitle(userAcv.stage);
                _textDescription.text = conAcv.GetDescription(userAcv.stage);
                // Score text and reward are looked up for stage + 1, the stage still to be
                // reached, not the current one.
                _textRewardScore.text = conAcv.GetScoreText(userAcv.stage + 1);
                reward = conAcv.GetReward(userAcv.stage + 1);

                // At the last stage the bar is shown full and the label shows only the final
                // requirement, without a "x / y" pair.
                if (userAcv.stage == conAcv.maxStage)
                {
                    _progress.maxValue = 1;
                    _progress.value = 1;
                    _textProgress.text = conAcv.GetRequired(userAcv.stage).ToString("N0");
                }
                else
                {
                    _progress.maxValue = conAcv.GetRequired(userAcv.stage) - conAcv.GetRequired(userAcv.stage - 1);
                    // The bar counts only progress inside the current stage: with progress 150,
                    // previous goal 100 and current goal 300, the value is 50 against a maximum of
                    // 200.
                    _progress.value = userAcv.progress - conAcv.GetRequired(userAcv.stage - 1);
                    _textProgress.text = userAcv.progress.ToString("N0") + " / " + conAcv.GetRequired(userAcv.stage).ToString("N0");
                }
            }
            else
            {
                _textDate.text = "";
                _textTitle.text = conAcv.GetTitle(0);
                _textDescription.text = conAcv.GetDescription(0);
                _textRewardScore.text = conAcv.GetScoreText(1);
                reward = conAcv.GetReward(1);

                // With no record the bar is a fixed 0 of 1, whatever the first requirement is.
                _progress.maxValue = 1;
                _progress.value = 0;
                _textProgress.text = "0 / " + conAcv.GetRequired(0).ToString("N0");
            }

            if (reward > 0)
            {
                _textRewardVal.text = reward.ToString("N0");
                _rewardContainer.SetActive(true);
            }
            else
            {
                _rewardContainer.SetActive(false);
            }
        }

        /// <summary>
        /// Toggles the _content child instead of this GameObject, so this component and its
        /// GameObject stay active while the card is hidden.
        /// </summary>
        public void SetActive(bool active)
        {
            _content.SetActive(active);
        }
    }
}
