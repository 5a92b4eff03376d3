/*
 * Holds the fixed guide script as a static list of chapters. Each chapter has a class ("unit" or
 * "building"), a type used for lookup and an ordered list of steps. A step is either a 3D fight
 * between two unit groups with a text key, or a screen page with a screen name and a text key.
 * FindChapter looks a chapter up by type, and the guide content reads its steps, Is3D and unit
 * data.
 */
using System;
using System.Linq;
using battle;

namespace prefabs.battleGuide {
    /// <summary>
    ///     Mock data as scenario for battle guide.
    /// </summary>
    public static class BattleGuideScenario {
        /// <summary>
        ///     Scenario of all BattleGuides
        /// </summary>
        private static Chapter[] chapters = new[] {
            new Chapter("unit", "trooper", new[] {
                new Chapter.Step(
                    new Unit("trooper", 1, 1),
                    new Unit("trooper", 1, 1),
                    "battleGuide.trooper.text1"
                ),
                new Chapter.Step(
                    new Unit("trooper", 5, 1),
                    new Unit("trooper", 1, 1),
                    "battleGuide.trooper.text2"
                ),
                new Chapter.Step("trooper3", "battleGuide.trooper.text3")
            }),
            new Chapter("unit", "engineer", new[] {
                new Chapter.Step(
                    new Unit("engineer", 1, 0),
                    new Unit("trooper", 5, 5),
                    "battleGuide.engineer.text1"
                ),
                new Chapter.Step(
                    new Unit("engineer", 1, 1),
                    new Unit("trooper", 10, 5),
                    "battleGuide.engineer.text2"
                ),
                new Chapter.Step("engineer3", "battleGuide.engineer.text3")
            }),
            new Chapter("unit", "support", new[] {
                new Chapter.Step(
                    new Unit("support", 1, 0),
                    new Unit("engineer", 5, 5),
                    "battleGuide.support.text1"
                ),
                new Chapter.Step(
                    new Unit("support", 1, 0),
                    new Unit("trooper", 2, 2),
                    "battleGuide.support.text2"
                ),
                new Chapter.Step("support3", "battleGuide.support.text3")
            }),
            new Chapter("unit", "assault", new[] {
                new Chapter.Step(
                    new Unit("assault", 1, 0),
                    new Unit("support", 5, 5),
                    "battleGuide.assault.text1"
                ),
                new Chapter.Step("assault2", "battleGuide.assault.text2"),
                new Chapter.Step("assault3", "battleGuide.assault.text3")
            }),
            new Chapter("unit", "recon", new[] {
                new Chapter.Step(
                    new Unit("recon", 1, 0),
                    new Unit("assault", 5, 5),
                    "battleGuide.recon.text1"
                ),
                new Chapter.Step("recon2", "battleGuide.recon.text2"),
                new Chapter.Step("booster", "battleGuide.boosterText")
            }),
            new Chapter("unit", "specops", new[] {
                new Chapter.Step(
                    new Unit("specops", 1, 0),
                    new Unit("recon", 5, 5),
                    "battleGuide.specops.text1"
                ),
                new Chapter.Step("specops2", "battleGuide.specops.text2"),
                new Chapter.Step("skins", "battleGuide.skinsText")
            }),
            new Chapter("building", "trainingGrounds",
                new[] {
                    new Chapter.Step("trainingGrounds1", "battleGuide.trainingGrounds.text1"),
                    new Chapter.Step("trainingGrounds2", "battleGuide.trainingGrounds.text2"),
                    new Chapter.Step("trainingGrounds3", "battleGuide.trainingGrounds.text3"),
                    new Chapter.Step("booster", "battleGuide.boosterText"),
                    new Chapter.Step("skins", "battleGuide.skinsText")
                })
        };

        /// <summary>
        ///     Finds chapter in BattleGuideScenario by given type.
        /// </summary>
        public static Chapter FindChapter(string type) {
            // Matches on type, not class, for example "engineer". First throws
            // InvalidOperationException when no chapter has that type. Chapter is a struct, so the
            // caller gets a copy, but its steps array is still the shared one.
            return chapters.First(e => e.type == type);
        }


        // --------------------------------------------------------
        // Sub classes
        // --------------------------------------------------------


        public struct Chapter {
            /// <summary>
            /// Either "unit" or "building" in this script. The 2D content throws on any other
            /// value.
            /// </summary>
            public readonly string clazz;
            public readonly string type;
            /// <summary>
            /// Step order drives navigation: the first step hides Back and the last step hides
            /// Next.
            /// </summary>
            public readonly Step[] steps;


            public Chapter(string clazz, string type, Step[] steps) {
                this.clazz = clazz;
                this.type = type;
                this.steps = steps;
            }

            /// <summary>
            /// Struct represents one step of level progress for guide. 
            /// </summary>
            public struct Step {
                /// <summary>
                /// Name of a GameObject among the guide screens, or null for 3D steps.
                /// </summary>
                public readonly string screen;
                /// <summary>
                /// Nullable, so a missing value marks a screen-only step.
                /// </summary>
                private readonly Unit? unit, enemy;
                public readonly String text;

                /// <summary>
                /// Chaining to this() zero-initialises every field, which leaves unit and enemy
                /// null, so Is3D is false.
                /// </summary>
                public Step(string screen, string text) : this() {
                    this.screen = screen;
                    this.text = text;
                }

                /// <summary>
                /// screen is null here, so the screen page is hidden for fight steps.
                /// </summary>
                public Step(Unit unit, Unit enemy, string text) : this() {
                    this.screen = null;
                    this.unit = unit;
                    this.enemy = enemy;
                    this.text = text;
                }

                /// <summary>
                /// True only for steps built with the unit constructor.
                /// </summary>
                public bool Is3D => unit != null && enemy != null;

                /// <summary>
                /// Returns a copy of the stored Unit and throws for a screen-only step.
                /// </summary>
                public Unit GetUnit() {
                    if (unit != null) return unit.Value;
                    throw new NullReferenceException("BattleGuide unit is null");
                }

                public Unit GetEnemy() {
                    if (enemy != null) return enemy.Value;
                    throw new NullReferenceException("BattleGuide enemy is null");
                }

                /// <summary>
                /// Total deaths of both sides, which throws for a screen-only step. For engineer
                /// 1/1 against trooper 10/5 it returns 6.
                /// </summary>
                public int GetSumDie() {
                    return GetUnit().die + GetEnemy().die;
                }
            }
        }

        /// <summary>
        /// Struct represents one unit in guide.
        /// </summary>
        public struct Unit {
            /// <summary>
            /// Lower-case type. The 3D stage matches it against lower-cased prefab names and the
            /// icon tables.
            /// </summary>
            public readonly string type;

            /// <summary>Normal count before fight</summary>
            public int num;

            /// <summary>Dying units after fight</summary>
            public readonly int die;

            /// <summary>
            /// For example, new Unit("trooper", 5, 1) is five troopers of which one dies. A die
            /// value equal to num wipes the side out in the 3D stage.
            /// </summary>
            public Unit(string type, int num, int die) {
                this.type = type;
                this.num = num;
                this.die = die;
            }

            /// <summary>
            /// Makes data struct too unit model, so easy to use in other parts
            /// </summary>
            /// <param name="partyType">Which camp ?</param>
            public UnitModel ToModel(BattlePartyType partyType) {
                // Uses the current num, so a copy whose num was reduced yields a model with the
                // smaller count.
                return new UnitModel(partyType, type, num);
            }
        }
    }
}
