/*
 * Fills a party's battle nameplate with its name, logo, skin, rank and a running count of
 * starting, lost and current units. Both SetData entry points reset the counters and then call
 * UpdateView. UpdateView writes the three numbers and hands the profile back to this object
 * through Accept, which picks the matching Visit overload. The unit-based overload also subscribes
 * to every unit's AmountChanged event, so losses update live during playback. It also switches
 * each booster icon on when the team's booster list holds that icon's GameObject name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models.profiles;
using prefabs;
using scene;
using town;
using UnityEngine;
using UnityEngine.UI;
using Action = System.Action;
using Constants = drataVio.models.Constants;
using drataVio.models;

namespace battle
{
    public class BattlePartyOverlayController : MonoBehaviour, IProfileView
    {
        [SerializeField]
        private GameObject boosterContainer;
        [SerializeField]
        private BoosterIcon[] boosterIcons;
        [SerializeField]
        private Image skin;
        [SerializeField]
        private Logo logo;
        [SerializeField]
        private Text username;
        [SerializeField]
        private Image rankIcon;
        [Header("Units")]
        public Text start;
        public Text losses;
        public Text current;

        /// <summary>
        /// Kept so UpdateView can dispatch on the concrete profile kind via Accept.
        /// </summary>
        private IProfile _profile;
        private int _start;
        private int _losses;
        private int _current;

        /// <summary>
        /// Shows the user's current skin, for screens that have a plain unit total rather than
        /// battle units.
        /// </summary>
        public void SetData(User user, int startUnits)
        {
            SetData(user, startUnits, user.currentSkin);
        }

        public void SetData(IProfile profile, int startUnits, string usedSkin)
        {
            _profile = profile;
            _start = startUnits;
            _losses = 0;
            _current = _start;

            skin.sprite = ResourceHolder.skinImagesNamed[usedSkin];

            UpdateView();
            // Runs after UpdateView, so the booster row ends hidden even when a user profile's
            // Visit had just shown it.
            boosterContainer.SetActive(false);
        }

        public void SetData(IProfile profile, ICollection<UnitController> units,
            GetBattleInfo.BattleTeam team)
        {
            _profile = profile;
            // The starting total is the sum of every unit's amount at the moment SetData is
            // called; for example units of 50 and 70 give 120.
            _start = units.Sum(e => e.model.amount);
            _losses = 0;
            _current = _start;

            skin.sprite = ResourceHolder.skinImagesNamed[team.skin];

            UpdateView();
            foreach (var unit in units)
            {
                // Each decrease adds to the losses: if one unit drops from 50 to 35, GetDelta is
                // 15, so with a start of 120 the plate shows 15 lost and 105 current. Only the
                // losses and current texts change here; the start text stays as set.
                unit.model.AmountChanged += (sender, args) =>
                {
                    _losses += args.GetDelta();
                    _current = _start - _losses;

                    losses.text = _losses.ToString("N0");
                    current.text = _current.ToString("N0");
                };
            }

            foreach (var icon in boosterIcons)
            {
                // Matching is by the icon's GameObject name, so icon names must equal the booster
                // identifiers in the team data.
                icon.SetEnabled(team.boosters.Contains(icon.name));
            }
        }

        private void UpdateView()
        {
            start.text = _start.ToString("N0");
            losses.text = _losses.ToString("N0");
            current.text = _current.ToString("N0");

            // Visitor double dispatch: the profile calls back the Visit overload for its own type,
            // which sets the name, logo, rank and boosters.
            _profile.Accept(this);
        }

        /// <summary>
        /// Real players show a rank icon and the booster row.
        /// </summary>
        public void Visit(IUserProfile profile)
        {
            username.text = profile.name;
            logo.SetData(profile, true);

            rankIcon.SetActive(true);
            rankIcon.sprite = UserHelpers.RankIcon(profile);

            boosterContainer.SetActive(true);
        }

        /// <summary>
        /// NPC opponents have no rank or boosters, so both are hidden.
        /// </summary>
        public void Visit(INpcProfile profile)
        {
            username.text = profile.name;
            logo.SetData(profile, true);

            rankIcon.SetActive(false);
            boosterContainer.SetActive(false);
        }

        public void Visit(IGroupProfile profile)
        {
            throw new NotImplementedException();
        }

        public void Visit(IAdminProfile profile)
        {
            throw new NotImplementedException();
        }
    }
}
