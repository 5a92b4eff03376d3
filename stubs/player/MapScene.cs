// Host program (Unity's part): what the map's scene holds beyond the fields the loader fills: a
// region per iteration (outposts at their outpost ids) with its tagged area and sectors, the group
// war sectors, the transports' icons and paths named as the map looks them up, the touch handler.
using System.Linq;
using drataVio.map;
using drataVio.models;
using scene;
using UnityEngine;
using static player.SceneWiring;

namespace player
{
    public static class MapScene
    {
        private const int Regions = 21, Sectors = 3, GroupWarSectors = 5;

        /// <summary>
        /// Names are unique so the player can tap them: area2 is region 2, sector2.1 its second sector.
        /// </summary>
        public static void Build()
        {
            // The loader gave the battles' abstract view fields the map's class, first by name; the
            // battle scene sets their views, and those strays go.
            foreach (var stray in Object.FindObjectsOfType<MapController>(true).Where(m => m != Controllers.map))
            {
                stray.gameObject.SetActive(false);
                Object.Destroy(stray.gameObject);
            }
            var toggle = scene.ui.UiController.headUpDisplay.main.steady.toggleMapButton;
            (toggle.GetComponent<UnityEngine.UI.Button>() ?? toggle.gameObject.AddComponent<UnityEngine.UI.Button>()).onClick.AddPersistentListener(GameController.instance, "ToggleMap");
            var map = Controllers.map;
            map.gameObject.SetActive(false);
            // One screen fader over the screen, idle (inactive) until a fade runs, serves every view's
            // camera.
            map.camera.fader.transform.SetParent(null, false);
            map.camera.fader.gameObject.SetActive(false);
            foreach (var camera in Object.FindObjectsOfType<PanCameraController>(true))
                camera.fader = map.camera.fader;
            map.gameObject.AddComponent<MapTouch>();
            var outposts = Constants.Outpost.WARETYPE_TO_OUTPOST_ID;
            map.mapRegions.regions = Enumerable.Range(0, Regions).Select(id => outposts.ContainsValue(id)
                ? Region(Add<OutpostRegionController>(map.mapRegions, "region" + id), id)
                : Region(Add<RegionController>(map.mapRegions, "region" + id), id)).ToArray();
            map.mapOutposts.outposts = map.mapRegions.regions.OfType<OutpostRegionController>().ToArray();
            foreach (var o in map.mapOutposts.outposts) SceneLoader.Wire(o);

            // The regions' countdown text sits on the image that their cooldown hides.
            foreach (var region in new Component[] { map.happeningRegion, map.groupHappeningRegion })
                region.transform.Find("countdown").SetParent(region.transform.Find("countdownImage"), false);
            Tag(map.happeningRegion.region, "happeningRegion");
            Tag(map.groupHappeningRegion.region, "groupHappeningRegion");
            Tag(map.challengeRegion.region, "challengeRegion");
            Tag(map.groupWarRegion.region, "groupWarRegion");
            map.groupWarRegion.sectors = Enumerable.Range(0, GroupWarSectors).Select(i => Sector(map.groupWarRegion, "groupWarSector" + i, "groupWarSector")).ToArray();

            var window = Program.Find("Window").GetComponent<prefabs.Window>().pages;
            On(window.OfType<prefabs.SectorDetailsPage>().First(), "attackButton", "OnAttackClick");
            On(window.OfType<prefabs.OutpostDetailsPage>().First(), "attackButton", "OnAttackClick");
            var sectorPage = window.OfType<prefabs.GroupWarSectorDetailsPage>().First();
            sectorPage.attackButton.onClick.AddPersistentListener(sectorPage, "OnAttackClick");
            var registration = window.OfType<prefabs.GroupWarRegistrationPage>().First();
            On(registration, "registerButton", "OnRegisterClick");
            On(registration, "unregisterButton", "OnUnregisterClick");
            // The registration's text and logo sit in their own frame, which the page hides when no one registered.
            var frame = Child(registration.transform, "registration").transform;
            foreach (var part in new[] { "regText", "logo" })
                registration.transform.Find(part).SetParent(frame, false);
            Label(registration, "noWarHint", "Your clan is not registered for a war.");
            Label(registration, "notAvailableDisplay", "A clan needs at least 3 members to register.");
            Label(registration, "noRightsDisplay", "Only the clan's leaders may register it.");
            var outpostsPage = Program.Find("Fullscreen").GetComponent<prefabs.Fullscreen>().pages.OfType<prefabs.OutpostsPageController>().First();
            On(outpostsPage, "listButton", "OnListClick");
            Label(outpostsPage.list, "noDataHint", "No transports.");
            var buildings = outpostsPage.buildings;
            On(buildings, "robberyOverlay", "OnRobberyIconClick");
            buildings.countdown.transform.SetParent(buildings.robberyOverlay.transform, false);
            foreach (var b in new[] { buildings.production, buildings.storage, buildings.transport, buildings.shop })
            {
                b.upgradeButton.onClick.AddPersistentListener(b, "OnUpgradeBuildingClick");
                b.completeButton.onClick.AddPersistentListener(b, "OnCompleteClick");
                // The costs, the running upgrade's countdown and its progress sit in the containers that the building shows and hides.
                foreach (var part in new Component[] { b.money, b.time, b.upgradeButton }) part.transform.SetParent(b.costsContainer.transform, false);
                foreach (var part in new Component[] { b.countdown, b.completeButton }) part.transform.SetParent(b.completeContainer.transform, false);
                b.upgradeText.transform.SetParent(b.upgradeContainer.transform, false);
                foreach (var part in new Component[] { b.additional, b.additionalInfo }) part.transform.SetParent(b.additionalContainer.transform, false);
            }
            On(Program.Find("Fullscreen").GetComponent<prefabs.Fullscreen>().pages.OfType<prefabs.SectorLiberation>().First(), "closeButton", "OnCloseClick");

            var transports = map.mapTransports;
            transports.transportIcons = outposts.Keys.Select(ware => {
                var icon = Add<TransportIcon>(transports, ware);
                icon.icon = icon.gameObject.AddComponent<SpriteRenderer>();
                icon.tag = "transportIcon";
                return icon;
            }).ToArray();
            transports.transportPaths = outposts.Values.Select(id => {
                var path = Add<vTween>(transports, id.ToString());
                path.points = new[] { Add<Transform>(path, "outpost"), Add<Transform>(path, "town") };
                path.points[0].position = new Vector3(id % 5 * 40 - 80, 0, id / 5 * 40 - 80);
                return path;
            }).ToArray();
            transports.transportPathDisplay = outposts.Values.Select(id => Add<Transform>(transports, id.ToString()).gameObject).ToArray();
        }

        private static T Region<T>(T region, int id) where T : RegionController
        {
            region.regionID = id;
            region.region = Add<Region>(region, "area" + id);
            region.region.mesh = region.region.gameObject.AddComponent<MeshRenderer>();
            Tag(region.region, "region");
            region.sectors = Enumerable.Range(0, Sectors).Select(i => Sector(region, "sector" + id + "." + i, "sector")).ToArray();
            return region;
        }

        private static Sector Sector(Component parent, string name, string tag)
        {
            var sector = Add<Sector>(parent, name);
            sector.mesh = sector.gameObject.AddComponent<MeshRenderer>();
            sector.tag = tag;
            sector.gameObject.SetActive(false);
            return sector;
        }

        private static void Tag(Region region, string tag)
        {
            region.tag = tag;
        }

        private static T Add<T>(Component parent, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }
    }
}
