/*
 * Builds, in one Register call, every prefab and Resources entry the scripts load: first the mixer
 * and character sprites, then effects, people, choppers, mission panels, spawner selections, and
 * the oil rig and desert modules. The call order matters because later builders take objects made
 * by earlier ones. Explosion, Smoke, Coin and CoinShower feed missiles, barrels, crates and
 * modules. People feed the platforms. The ladder and rope pieces feed the choppas and the crane.
 * The crate and barrel spawns feed the spawner selections and the HardRoute buoy. Public static
 * fields hold results that other code, such as LevelScenes, reads; the private ones are reused
 * only here.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The prefabs and Resources assets the scripts load: effects, coins, people, the player
    /// choppas, the raft, mission panels, spawner selections, character sprites and the level
    /// modules under "&lt;level&gt;/Blockers/N" and "&lt;level&gt;/Platforms/N".
    /// </summary>
    public static class Prefabs
    {
        /// <summary>
        /// Layer 8 holds each choppa root, its Body hull and the ladder pieces. The masks below are
        /// built from it with shifts, e.g. 1 &lt;&lt; 8 = 256.
        /// </summary>
        public const int PlayerLayer = 8;
        /// <summary>
        /// Given to the two oasis walls.
        /// </summary>
        public const int WallLayer = 9;

        public static GameObject Explosion, Smoke, Dust, Coin, CoinShower, Confetti, Feathers, SeaSplash, RankUp;
        public static GameObject ChopperSpawn, Raft, Boundary, MissionPanel, MissionComplete, NewMission, MissionStatus, LeaderboardEntry;
        public static GameObject[] Choppas;

        /// <summary>
        /// These fields stay null until their builder has run, so a builder that reads one must
        /// come after it in Register.
        /// </summary>
        private static GameObject barrel, crate, missile, grenade, lavaBall, ladderPiece, ropePiece, worker, diver, runner;

        /// <summary>
        /// Id, mass, base engine power, engine ratio, damage velocity; the balloon steers by turning.
        /// </summary>
        private static readonly object[][] choppaStats =
        {
            new object[] { "starter", 1000f, 1, 1f, 2.5f }, new object[] { "basic", 1000f, 2, 1f, 3.5f },
            new object[] { "imaginary", 1000f, 2, 1f, 3.5f }, new object[] { "steam", 4000f, 3, 1f, 3.5f },
            new object[] { "original", 1000f, 2, 1f, 2.5f }, new object[] { "balloon", 1000f, 1, 0.5f, 2.5f },
            new object[] { "rudimentary", 4000f, 1, 1f, 5f }, new object[] { "military", 4000f, 3, 1f, 5f },
            new object[] { "redcamomilitary", 4000f, 3, 1f, 5f }, new object[] { "cargo", 8000f, 3, 1f, 5f },
            new object[] { "desertcamocargo", 8000f, 3, 1f, 5f }, new object[] { "ufo", 1000f, 4, 1f, 3.5f },
            new object[] { "fullufo", 1000f, 5, 1f, 5f }, new object[] { "vacuum", 4000f, 3, 1f, 3.5f },
            new object[] { "santasled", 1000f, 3, 1f, 3.5f }, new object[] { "goldenboy", 4000f, 4, 1f, 5f },
        };

        public static void Register()
        {
            Resources.Register("Main", new UnityEngine.Audio.AudioMixer { name = "Main" });
            // The same human_idle sprite is registered under each of the three character sheet
            // folders.
            foreach (string sheet in new[] { "Worker", "Diver", "Nomad" })
                Resources.Register("Characters/" + sheet + "/human_idle", Sprite("human_idle"));

            Effects();
            People();
            Choppers();
            Panels();
            Spawners();
            OilRigModules();
            DesertModules();
        }

        private static GameObject Particles(string name)
        {
            return Prefab(name).With<ParticleSystem>();
        }

        private static void Effects()
        {
            Explosion = Prefab("Explosion").With<AudioSource>()
                .With<Explosion>(e => { e.explosionSounds = Clips("explosion"); e.radius = 3; e.power = 5000; e.choppaPowerIncreaser = 50; });
            Smoke = Particles("Smoke");
            Dust = Particles("Dust");
            Confetti = Particles("Confetti");
            RankUp = Particles("RankUpParticle");
            Feathers = Particles("Feathers").With<FeatherParticleSystem>();
            SeaSplash = Particles("SeaSplash").With<SeaSplash>(s => s.splashClips = Clips("splash"));
            Coin = Prefab("Coin").With<MultiCoin>();
            Coin.Art("coin");
            Coin.Circle(0.25f, true);
            // CoinShower sits at y = 1 and spawns Coin every 0.05 within Rect(-1, 0, 2, 1), that
            // is x from -1 to 1 and y from 0 to 1. Coin must therefore be built first.
            CoinShower = At("CoinShower", 0, 1).With<ConstantSpawner>(s =>
            {
                s.spawnedPrefab = Coin;
                s.spawnArea = new Rect(-1, 0, 2, 1);
                s.baseSpawnTime = 0.05f;
            });
            missile = Prefab("Missile");
            // Body returns the Rigidbody2D, so drag is set on it in place.
            missile.Body(1, 0).drag = 1;
            missile.Box(0.2f, 0.5f);
            // relativeForce acts in the missile's local space, so the push of 10 follows its nose
            // as it turns.
            missile.Add<ConstantForce2D>(f => f.relativeForce = new Vector2(0, 10));
            // The missile has the lowest threshold among the ExplodeOnHit users here: 0.5, against
            // 1 for grenades and 3 for barrels.
            missile.Add<ExplodeOnHit>(e => { e.explosionPrefab = Explosion; e.neededExplosionForce = 0.5f; });
            grenade = Prefab("Grenade").With<Grenade>().With<ExplosionEffectApplier>();
            grenade.Body(1, 1);
            grenade.Circle(0.2f);
            grenade.Add<ExplodeOnHit>(e => { e.explosionPrefab = Explosion; e.neededExplosionForce = 1; });
            lavaBall = Prefab("LavaBall").With<AudioSource>().With<Animator>()
                .With<LavaBall>(l => { l.explodeClip = Clip("lava"); l.onHitClip = Clip("hiss"); l.fireForceMagnitude = 15000; });
            lavaBall.Body(100, 1);
            lavaBall.Circle(0.3f);
        }

        /// <summary>
        /// People stand where their platform put them (no gravity), so the ladder can hook them.
        /// </summary>
        private static GameObject Person(string name, bool running)
        {
            GameObject person = At(name, 0, 0, Constants.TAG_PEOPLE);
            person.Body(70, 0).freezeRotation = true;
            person.Box(0.5f, 1);
            person.Art("human_idle");
            person.Add<Human>();
            // Runner borrows the Nomad sheet, while Worker and Diver use sheets named after
            // themselves. All three match the folders registered in Register.
            person.Add<ReSkinAnimation>(r => r.spriteSheetName = name == "Runner" ? "Nomad" : name);
            if (running)
            {
                person.Add<HumanRunning>(h => h.constantSpeed = 0.5f);
                // WallCheck sits 0.5 ahead of the runner on x.
                Obj("WallCheck", person, 0.5f, 0);
            }
            return person;
        }

        private static void People()
        {
            worker = Person("Worker", false);
            diver = Person("Diver", false);
            runner = Person("Runner", true);
        }

        /// <summary>
        /// Like Prefab, but also places the root at (x, y, 0). It applies the tag only when one is
        /// given, and it always sets the layer, so the default leaves it on 0.
        /// </summary>
        private static GameObject At(string name, float x, float y, string tag = null, int layer = 0)
        {
            GameObject prefab = Prefab(name);
            prefab.transform.position = new Vector3(x, y, 0);
            if (tag != null)
                prefab.tag = tag;
            prefab.layer = layer;
            return prefab;
        }

        private static void Choppers()
        {
            // Ladder pieces are on PlayerLayer, so the rotor wash mask in Choppa skips them as
            // well.
            ladderPiece = At("LadderPiece", 0, 0, null, PlayerLayer).With<HingeJoint2D>();
            ladderPiece.Body(0.01f, 0);
            ladderPiece.Box(0.3f, 0.25f);
            // Rope pieces share the rope2D tag with the crane's load.
            ropePiece = At("RopePiece", 0, 0, "rope2D").With<HingeJoint2D>().With<Breakable>();
            ropePiece.Body(0.1f);
            ropePiece.Box(0.1f, 0.5f);

            // The casts unbox each cell with exact types, so a row must hold string, float, int,
            // float, float in that order. Writing 1 instead of 1f in a float slot would throw
            // InvalidCastException here.
            Choppas = Array.ConvertAll(choppaStats, s => Choppa((string)s[0], (float)s[1], (int)s[2], (float)s[3], (float)s[4]));
            // ChopperSpawn sits at y = 4 and holds the whole Choppas array.
            ChopperSpawn = At("ChopperSpawn", 0, 4).With<PlayerSpawn>(p => p.choppaPrefabs = Choppas);
            Raft = At("Raft", 0, -0.5f, "Raft").With<AudioSource>()
                .With<Goal>(g => { g.coinPrefab = CoinShower; g.confettiPrefab = Confetti; g.onGoalSounds = Clips("cheer"); });
            Raft.Box(4, 5, true);
            Raft.Art("raft");
            // The Blocker size of 2 equals the width of its 2 x 40 box.
            Boundary = Prefab("Boundary").With<Blocker>(b => b.size = 2);
            Boundary.Box(2, 40);
        }

        /// <summary>
        /// A chopper: the body with its controls on the root, the "Player" collider below it, the
        /// ladder and the rotor wash. The body's drag keeps its top speed under MaxSpeed's cap and
        /// brings it to rest while it hovers.
        /// </summary>
        private static GameObject Choppa(string id, float mass, int power, float ratio, float armor)
        {
            GameObject root = At(id + "Choppa", 0, 0, Constants.TAG_PLAYER, PlayerLayer);
            Rigidbody2D body = root.Body(mass);
            body.drag = 1;
            // Only the balloon gets TurnControls. Its SimpleChoppaControls is still added but
            // disabled, while every other choppa keeps SimpleChoppaControls enabled.
            if (id == "balloon")
                root.Add<TurnControls>();
            root.Add<SimpleChoppaControls>(c => { c.baseEnginePower = power; c.enginerPowerRatio = ratio; c.enabled = id != "balloon"; });
            root.Add<PlayerLogic>(p => p.chopperDamageVelocity = armor);
            root.Add<MaxSpeed>(m => m.maxSpeed = 10);
            root.Add<ChoppaPrefabType>(t => t.choppaId = id);
            root.Add<Player>();
            root.Add<AudioSource>();
            root.Art(id);
            // The hull child repeats the root's player tag and layer, with a 2 x 1 box.
            GameObject hull = Obj("Body", root, 0, 0, Constants.TAG_PLAYER, PlayerLayer);
            hull.Box(2, 1);
            hull.Add<SoundOnHit>(s => s.hits = Clips("thud"));
            // The ladder hangs 0.5 below the root and is joined to the root's body, using the
            // ladderPiece built earlier in Choppers.
            Obj("Ladder", root, 0, -0.5f).Add<ExternalLadder>(l => { l.connectedBody = body; l.ladderPrefab = ladderPiece; });
            Obj("RotorWash", root).Add<RaycastWindParticles>(r =>
            {
                r.minDistance = 6;
                r.emissionRate = 10;
                // ~(1 << 8) clears only bit 8 (value 256), so the wash raycast hits every layer
                // except the choppa's own layer.
                r.mask = ~(1 << PlayerLayer);
                r.particlePrefab = Dust;
            });
            return root;
        }

        /// <summary>
        /// A mission pop-up: the mission text, its reward and its progress, bound to the mission.
        /// </summary>
        private static GameObject Panel(string name, bool reroll)
        {
            GameObject panel = Prefab(name).With<MissionPanel>();
            Bind(panel, "Mission", "{}", "MissionText");
            Bind(panel, "Reward", "{}", "RewardText");
            // Progress takes the localized key ui.mission.progress as its template. Mission and
            // Reward use the plain "{}" template around MissionText and RewardText.
            Bind(panel, "Progress", "ui.mission.progress", "ProgressText", true);
            if (reroll)
            {
                // Only the panel built with reroll = true gets the reroll button. The button and
                // its countdown both use MISSION_REROLL_COOLDOWN.
                GameObject button = Button(panel, "RerollButton", "REROLL");
                button.Add<TimerButton>(t => t.timerId = Timer.MISSION_REROLL_COOLDOWN);
                Label(button, "Countdown", string.Empty).gameObject.Add<TimerCountdown>(t => Countdown(t, Timer.MISSION_REROLL_COOLDOWN));
            }
            return panel;
        }

        /// <summary>
        /// Sets the timer id and the localized format keys. useZeroTimeFormat is on, with
        /// ui.timer.ready as the zero-time text.
        /// </summary>
        public static void Countdown(TimerCountdown t, string timer)
        {
            t.timerId = timer;
            t.timeformatLocalizedKey = "ui.timer.format";
            t.useZeroTimeFormat = true;
            t.zeroTimeFormatLocalizedKey = "ui.timer.ready";
        }

        /// <summary>
        /// Adds an empty label named name under parent, with a TextBinder that fills it from
        /// template and the property at path, always with realtime on. LevelScenes passes the level
        /// config as target, while the mission panels pass none.
        /// </summary>
        public static TextBinder Bind(GameObject parent, string name, string template, string path, bool localized = false, object target = null)
        {
            return Label(parent, name, string.Empty).gameObject.Add<TextBinder>(b =>
            {
                b.template = template;
                b.propertyPath = path;
                b.localized = localized;
                b.realtime = true;
                b.targetObject = target;
            });
        }

        private static void Panels()
        {
            MissionPanel = Panel("MissionPanel", true);
            MissionComplete = Panel("MissionCompletePanel", false);
            NewMission = Panel("NewMissionPanel", false);
            MissionStatus = Panel("MissionStatusPanel", false);
            // Each leaderboard row is three empty labels: Rank, Name and Score.
            LeaderboardEntry = Prefab("LeaderboardEntry");
            foreach (string column in new[] { "Rank", "Name", "Score" })
                Label(LeaderboardEntry, column, string.Empty);
        }

        /// <summary>
        /// Art reuses the object's name, so renaming a Solid also changes the art it asks for.
        /// </summary>
        private static GameObject Solid(string name, GameObject parent, float x, float y, float w, float h, string tag = null)
        {
            GameObject go = Obj(name, parent, x, y, tag);
            go.Box(w, h);
            go.Art(name);
            return go;
        }

        /// <summary>
        /// A barrel stands at y = 1 with the explosive tag and needs a hit force of 3 to go off.
        /// </summary>
        private static GameObject Barrel(GameObject parent, float x)
        {
            GameObject go = Obj("Barrel", parent, x, 1, Constants.TAG_EXPLOSIVE);
            go.Body(50, 0);
            go.Box(0.6f, 1);
            go.Add<ExplodeOnHit>(e => { e.explosionPrefab = Explosion; e.neededExplosionForce = 3; });
            go.Add<ExplosiveBarrel>();
            go.Add<SoundOnHit>(s => s.hits = Clips("clang"));
            return go;
        }

        private static GameObject Crate(GameObject parent, float x, float y)
        {
            GameObject go = Obj("LootCrate", parent, x, y);
            go.Body(10, 0);
            go.Box(0.8f, 0.8f);
            go.Art("crate");
            go.Add<LootCrate>(c =>
            {
                c.regularSprite = Sprite("crate"); c.x2Sprite = Sprite("crate_x2"); c.x3Sprite = Sprite("crate_x3");
                c.regularSpriteChristmas = Sprite("crate_xmas"); c.x2SpriteChristmas = Sprite("crate_xmas_x2"); c.x3SpriteChristmas = Sprite("crate_xmas_x3");
                c.regularSpriteAnniversary = Sprite("crate_bday"); c.x2SpriteAnniversary = Sprite("crate_bday_x2"); c.x3SpriteAnniversary = Sprite("crate_bday_x3");
                c.coinPrefab = CoinShower;
                // 1 << PlayerLayer = 256, so only objects on layer 8 count as collectors.
                c.collectingLayers = 1 << PlayerLayer;
            });
            // The two child objects each carry DisableByDateRange, one typed CHRISTMAS and one
            // BIRTHDAY.
            Obj("Christmas", go).Add<DisableByDateRange>(d => d.type = DisableByDateRange.Type.CHRISTMAS);
            Obj("Birthday", go).Add<DisableByDateRange>(d => d.type = DisableByDateRange.Type.BIRTHDAY);
            return go;
        }

        private static void Spawners()
        {
            // BarrelSpawn and CrateSpawn are wrapper prefabs, each holding one Barrel or LootCrate
            // child at (0, 1). The selections below list these wrappers rather than the items.
            barrel = Prefab("BarrelSpawn");
            Barrel(barrel, 0);
            crate = Prefab("CrateSpawn");
            Crate(crate, 0, 1);
            string folder = "Spawners/Selections";
            // Easy and Loot list only the crate, Hard only the barrel, and Medium both.
            Prefab("SpawnerEasy", folder).Add<MultiSpawner>(m => m.prefabs = new[] { crate });
            Prefab("SpawnerMedium", folder).Add<MultiSpawner>(m => m.prefabs = new[] { barrel, crate });
            Prefab("SpawnerHard", folder).Add<MultiSpawner>(m => m.prefabs = new[] { barrel });
            Prefab("SpawnerLoot", folder).Add<MultiSpawner>(m => m.prefabs = new[] { crate });
        }

        /// <summary>
        /// A level module: its width on the Blocker and a deck at the waterline; obstacles keep
        /// below the height the chopper spawns at, except the hazards that fly.
        /// </summary>
        private static GameObject Module(string name, float size, params string[] folders)
        {
            // The deck is 2 narrower than the module, e.g. size 8 gives a 6-wide deck at y = 0.
            GameObject module = Prefab(name, folders).With<Blocker>(b => b.size = size);
            Solid("Deck", module, 0, 0, size - 2, 1);
            return module;
        }

        /// <summary>
        /// A platform is always an 8-wide module. Its deck is raised to y = 0.6 and its collider
        /// resized to 6 x 2.2. Each value in spawns becomes the x of a HumanSpawn at y = 2.2.
        /// </summary>
        private static GameObject Platform(string name, string folder, GameObject[] humans, params float[] spawns)
        {
            GameObject platform = Module(name, 8, folder).With<Platform>(p => p.humans = humans);
            Transform deck = platform.transform.Find("Deck");
            deck.localPosition = new Vector3(0, 0.6f, 0);
            deck.GetComponent<BoxCollider2D>().size = new Vector2(6, 2.2f);
            foreach (float x in spawns)
                Obj("HumanSpawn", platform, x, 2.2f, "HumanSpawn");
            Obj("Flag", platform, 3, 2).Add<TweenUpAndDown>(t => { t.amount = 0.2f; t.duration = 1; });
            return platform;
        }

        private static void OilRigModules()
        {
            // Oil Rig and Survival share every blocker module, because each one is registered
            // under both folders, e.g. easy = { "Oil Rig/Blockers/0", "Survival/Blockers/0" }. The
            // platforms are built once per level.
            string[] levels = { "Oil Rig", "Survival" };
            string[] easy = Array.ConvertAll(levels, l => l + "/Blockers/0");
            string[] medium = Array.ConvertAll(levels, l => l + "/Blockers/1");
            string[] hard = Array.ConvertAll(levels, l => l + "/Blockers/2");
            GameObject[] humans = { worker, diver };
            foreach (string level in levels)
            {
                Platform("Platform", level + "/Platforms/0", humans, 0);
                // Platform has one spawn at x = 0, while BigPlatform has two, at -1.5 and 1.5.
                Platform("BigPlatform", level + "/Platforms/1", humans, -1.5f, 1.5f);
            }

            GameObject m = Module("Barrels", 8, easy);
            Barrel(m, -2);
            Barrel(m, -1);
            Crate(m, 2, 1);

            m = Module("Seagulls", 8, medium);
            Obj("Seagull", m, -2, 1.5f).With<Animator>().With<Seagull>(s =>
            {
                s.attackSound = Clip("caw"); s.idleSound = Clip("squawk"); s.hitSounds = Clips("hit"); s.featherParticlePrefab = Feathers; s.seagullAttackForce = 300;
            }).Body(2, 0).freezeRotation = true;
            // The chain ends on Body's Rigidbody2D, so the seagull is found again by name to get
            // its circle.
            m.transform.Find("Seagull").gameObject.Circle(0.3f);
            GameObject rock = Obj("RockSeagull", m, 2, 1);
            rock.Add<Animator>();
            rock.Add<RockSeagull>(r => r.featherParticlePrefab = Feathers);
            rock.Body(1, 0);
            rock.Circle(0.3f);

            // HardRoute is filed with the easy blockers.
            m = Module("HardRoute", 8, easy);
            Obj("HardRoute", m, 0, 4).With<ParticleSystem>().With<HardRoute>(h => { h.passedPrefab = Confetti; h.coinPrefab = CoinShower; }).Box(2, 3, true);
            Obj("Buoy", m, -3, 0.5f).Add<SpawnerSelection>(s => s.spawner = crate);
            Obj("Loot", m, 3, 0.5f).Add<SpawnerSelection>(s => s.spawnerSet = SpawnerSelection.SpawnerSet.LOOT);
            Obj("Antenna", m, 1, 1).With<RandomRotation>(r => { r.startAngle = -10; r.endAngle = 10; })
                .With<RandomizeYPosition>(r => { r.relativeToOriginalYPosition = true; r.yPositions = new[] { 0f, 0.5f }; }).Art("antenna");
            // Spawner looks for the CoinSpot tag, and both spots below carry it at x = -1 and x =
            // 1.
            GameObject row = Obj("CoinRow", m, 0, 2).With<Spawner>(s => { s.spawnTag = "CoinSpot"; s.prefab = Coin; });
            Obj("Spot1", row, -1, 0, "CoinSpot");
            Obj("Spot2", row, 1, 0, "CoinSpot");
            Obj("CoinFountain", m, -4, 1).Add<ConstantSpawner>(s => { s.spawnedPrefab = Coin; s.baseSpawnTime = 3; s.spawnCount = 3; });

            m = Module("MissileCannon", 10, medium);
            GameObject cannon = Obj("Cannon", m, 0, 1).With<AudioSource>().With<TurnTowardsPlayer>()
                .With<MissileCannon>(c => { c.missileCount = 2; c.launchClips = Clips("launch"); c.missilePrefab = missile; c.reloadTime = 2; c.randomizeAngle = true; });
            cannon.Body(500, 0);
            cannon.Box(1, 1);
            Obj("Sensor", cannon).Box(10, 8, true);
            // DestroyableCannon is added after MissileCannon so that GetComponent finds it to list
            // in disabledStuff.
            cannon.Add<DestroyableCannon>(d => { d.disabledStuff = new MonoBehaviour[] { cannon.GetComponent<MissileCannon>() }; d.smokeParticlePrefab = Smoke; });
            GameObject gun = Obj("Barrel", cannon, 0, 0.5f).With<HingeJoint2D>(h => { h.useMotor = true; h.motor = new JointMotor2D { motorSpeed = 30, maxMotorTorque = 100 }; });
            gun.Body(10, 0);
            Obj("Light", gun).Add<ParticleSystem>();
            // Two spawn points sit 0.4 apart at the barrel's tip, alongside missileCount = 2.
            Obj("MissileSpawnPoint1", gun, 0.2f, 1);
            Obj("MissileSpawnPoint2", gun, -0.2f, 1);

            m = Module("GrenadeLauncher", 10, medium);
            GameObject launcher = Obj("Launcher", m, 0, 1).With<AudioSource>();
            launcher.Body(500, 0);
            launcher.Box(1, 1);
            // The Broken child is made before Launcher so its AudioSource can be passed in as
            // brokenAudioSource. The muzzle, aim and light children are created inside the lambda.
            GameObject broken = Obj("Broken", launcher).With<AudioSource>();
            launcher.Add<Launcher>(l =>
            {
                l.launcher = Obj("Muzzle", launcher, 0, 1).transform;
                l.direction = Obj("Aim", launcher, -1, 0).transform;
                l.projectile = grenade; l.force = 10; l.reloadDelay = 2; l.attackDelay = 1; l.launchSounds = Clips("thump");
                l.smokePrefab = Smoke; l.brokenAudioSource = broken.GetComponent<AudioSource>(); l.light = Obj("Light", launcher).With<ParticleSystem>();
            });

            m = Module("Drone", 8, medium);
            // The drone starts at y = 5, with minPosition and maxPosition at y = -1 and y = 1.
            GameObject drone = Obj("Drone", m, 0, 5).With<Animator>().With<Drone>(d =>
            {
                d.explosionPrefab = Explosion; d.smokePrefab = Smoke; d.maxPosition = new Vector2(0, 1); d.minPosition = new Vector2(0, -1); d.maxSpeed = 2;
            });
            drone.Body(2, 1);
            drone.Box(1, 0.5f);
            GameObject emp = Obj("EmpCannon", drone, 0, -2).With<AudioSource>().With<EmpCannon>(e => { e.idleTime = 3; e.fireTime = 1.5f; });
            emp.Box(1, 3, true);
            Obj("Arc", Obj("Lightning", emp).With<Lightning>()).Art("arc");
            // ~0 sets every bit, so unlike the rotor wash this raycast includes the player layer.
            Obj("Thruster", drone).Add<RaycastWindParticles>(r => { r.minDistance = 5; r.emissionRate = 5; r.particlePrefab = Dust; r.mask = ~0; });

            m = Module("Sawblade", 8, medium);
            GameObject saw = Obj("Sawblade", m, 0, 2).With<AudioSource>();
            saw.Body(20, 0);
            saw.Circle(1);
            saw.Add<HingeJoint2D>(h => { h.useMotor = true; h.motor = new JointMotor2D { motorSpeed = 500, maxMotorTorque = 1000 }; });
            saw.Add<SawbladeEffectApplier>(s =>
            {
                // 1 << PlayerLayer limits the blade-hit sound to layer 8.
                s.bladeHitAudioSource = saw.GetComponent<AudioSource>(); s.sawbladeSoundLayers = 1 << PlayerLayer;
                s.brokenAudioSource = Obj("Broken", saw).With<AudioSource>().GetComponent<AudioSource>(); s.smokeParticlePrefab = Smoke;
            });

            m = Module("Piston", 8, medium);
            GameObject ram = Solid("Ram", m, 0, 2, 2, 1);
            ram.Body(100, 0);
            // The slider is kept so the PistonCrusher on the module root can drive it through
            // motors.
            SliderJoint2D slider = ram.Add<SliderJoint2D>(s => { s.motor = new JointMotor2D { motorSpeed = 2, maxMotorTorque = 1000 }; });
            m.Add<PistonCrusher>(p => { p.startDelay = 1; p.motors = new[] { slider }; });

            // The oil pump is the only hard module here; size 12 gives a 10-wide deck.
            m = Module("OilPump", 12, hard);
            GameObject crank = Solid("Crank", m, -3, 1.5f, 2, 0.5f);
            GameObject hull = Obj("Hull", m, -3, 1).With<PolygonCollider2D>();
            m.Add<OilPump>(p => { p.crank = crank; p.hull = hull; });
            GameObject spill = Obj("Spill", m, 0, 0.5f);
            spill.Add<OilSpiller>(o =>
            {
                o.initialParticle = Obj("Drip", spill).Add<ParticleSystem>(); o.oilSpawningParticle = Obj("Slick", spill).Add<ParticleSystem>(); o.dropSounds = Clips("drip");
            });
            Obj("Smoke", m, 2, 1).With<ParticleSystem>().With<SmokeThings>().Box(2, 2, true);
            // The wind force of (-200, 0) pushes toward negative x.
            Obj("Wind", m, 4, 3).With<ObjectWindZone>(w => w.windForce = new Vector2(-200, 0)).Box(2, 4, true);
            Obj("Spikes", m, 5, 0.7f).With<DieZone>().Box(1, 0.4f, true);

            m = Module("Crane", 8, easy);
            GameObject arm = Solid("Arm", m, -2, 3, 4, 0.3f);
            Rigidbody2D armBody = arm.Body(100, 0);
            GameObject load = Solid("Load", m, 0, 1.5f, 1, 1, "rope2D");
            load.Body(50);
            // The load hangs from the arm through this hinge and through the SimpleRope made
            // below, which links arm and load with rope pieces.
            load.Add<HingeJoint2D>(h => h.connectedBody = armBody);
            load.Add<Breakable>();
            // Find("Deck") works because Module always creates that child, so the load reacts to
            // hitting this module's own deck.
            load.Add<ExplodeOnObjectHit>(e => { e.targetObject = m.transform.Find("Deck").gameObject; e.explosionPrefab = Explosion; });
            Obj("Hook", m, 0, 3).Add<SimpleRope>(r => { r.connectedBodyA = arm; r.connectedBodyB = load; r.ropePrefab = ropePiece; r.connectedAnchor = new Vector3(0, 0.5f, 0); });
            // The sensor's Trigger gets an empty triggerables array.
            Obj("Sensor", m, 3, 1).With<Trigger>(t => t.triggerables = new Triggerable[0]).Box(1, 1, true);
            Obj("ShakyLamp", m, 4, 2).With<ShakeSprite>(s => s.shakeAmount = 0.05f).Art("lamp");
        }

        private static void DesertModules()
        {
            // The desert has one easy blocker folder. The volcano alone goes in Desert/Blockers/1.
            string[] easy = { "Desert/Blockers/0" };
            GameObject oasis = Platform("Oasis", "Desert/Platforms/0", new[] { runner }, 0);
            // The walls at x = -3 and x = 3 sit on WallLayer at the height of the HumanSpawn,
            // bounding the runner.
            Obj("WallLeft", oasis, -3, 2.2f, null, WallLayer).Box(0.2f, 1.2f);
            Obj("WallRight", oasis, 3, 2.2f, null, WallLayer).Box(0.2f, 1.2f);

            GameObject m = Module("Jeep", 8, easy);
            GameObject jeep = Obj("Jeep", m, 0, 1).With<Animator>().With<Jeep>(j => { j.explosionPrefab = Explosion; j.smokePrefab = Smoke; });
            jeep.Body(800, 0);
            jeep.Box(2, 1);
            Barrel(m, 2);

            m = Module("Tank", 10, easy);
            GameObject tank = Obj("Tank", m, 0, 1).With<Animator>();
            tank.Body(5000, 0);
            tank.Box(3, 1.2f);
            // Two wheels at x = -1 and x = 1, each joined to the tank by a WheelJoint2D of its own
            // added on the tank.
            foreach (float x in new[] { -1f, 1f })
            {
                Rigidbody2D wheel = Obj("Wheel", tank, x, -0.6f).Body(50, 0);
                tank.Add<WheelJoint2D>(w => w.connectedBody = wheel);
            }
            tank.Add<Tank>();

            m = Module("Volcano", 10, "Desert/Blockers/1");
            // The crater spawns a lavaBall every 4, with a spawnRange of 1.
            Obj("Crater", m, 0, 1).Add<ConstantSpawner>(s => { s.spawnedPrefab = lavaBall; s.baseSpawnTime = 4; s.spawnRange = 1; });
            Obj("Cactus", m, 3, 1).With<SoundOnHit>(s => s.hits = Clips("prick")).Box(0.5f, 2);
        }
    }
}
