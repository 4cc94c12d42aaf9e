/*
 * Builds the player in code: a root with controller, animator and audio source, the Attack_1
 * clip's events and hand poses, children for hand, shield, body, hat, feet, armor, backpack and
 * light, and the scripts that are handed those children. Each child is made before the script that
 * takes it, and the shield is hidden only after FightMode holds it. A separate LightManager root
 * and a follow camera with a nested interaction camera are also made; the camera gets the player's
 * transform, and only the player is returned.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The player on layer 11 with its scripts, the animation events its clips send, its hand,
        /// backpack and shield, and the follow camera. The HUD fields are set by Hud.
        /// </summary>
        static GameObject Player()
        {
            var player = At(Go("Player", null, typeof(CharacterController), typeof(Animator), typeof(AudioSource)), 0, 0, 0);
            player.tag = "Player";
            player.layer = 11;
            // Raising the capsule centre one unit keeps the controller's shape above the root's
            // pivot instead of half below it.
            Set(player.GetComponent<CharacterController>(), ("center", new Vector3(0, 1, 0)));
            var animator = player.GetComponent<Animator>();
            // The four Attack_1 events run in time order at 0.2, 0.3, 0.6 and 0.7; the hitbox
            // window from 0.3 to 0.6 matches the two RightHand poses, and 0.7 is the value the
            // Attack state is given below.
            StandIn.AddAnimationEvent(animator, "Attack_1", 0.2f, "ReadyPosition");
            StandIn.AddAnimationEvent(animator, "Attack_1", 0.3f, "EnableHitbox");
            StandIn.AddAnimationEvent(animator, "Attack_1", 0.6f, "EndHit");
            StandIn.AddAnimationEvent(animator, "Attack_1", 0.7f, "FightReset");
            // The swing brings the raised hand down in front of the player for its hit, then raises it again.
            StandIn.AddAnimationPose(animator, "Attack_1", 0.3f, "RightHand", new Vector3(0, 1, 0.8f));
            // The second pose returns the hand to (0, 2.4, 0), the local position RightHand is
            // given when made, so the swing ends where it started.
            StandIn.AddAnimationPose(animator, "Attack_1", 0.6f, "RightHand", new Vector3(0, 2.4f, 0));
            StandIn.AddAnimationState(animator, "Attack_1", "Attack", 0.7f);
            StandIn.AddAnimationState(animator, "StandUp", "StandUp", 4.1f);

            var hand = Go("RightHand", player);
            hand.transform.localPosition = new Vector3(0, 2.4f, 0);
            // A new child starts on the Default layer rather than its parent's, so the shield's
            // layer 11 has to be set again.
            var shield = Go("Shield", player, typeof(SphereCollider), typeof(PlayerShield));
            shield.layer = 11;
            shield.transform.localPosition = new Vector3(0, 1, 0.5f);
            var model = Go("Body", player, typeof(SkinnedMeshRenderer));
            var hat = Go("Hat", player, typeof(SkinnedMeshRenderer));

            Set(player.AddComponent<PlayerController>(), ("canMove", true), ("canRotate", true), ("canRun", true),
                ("playerFallSound", new AudioClip()));
            Set(player.AddComponent<PlayerStats>(), ("maxHealth", 100), ("maxHunger", 100), ("maxOxygen", 100),
                ("fullHeart", Art("FullHeart")), ("halfHeart", Art("HalfHeart")), ("emptyHeart", Art("EmptyHeart")),
                ("fullCarrot", Art("FullCarrot")), ("halfCarrot", Art("HalfCarrot")), ("emptyCarrot", Art("EmptyCarrot")),
                ("eatSound", new[] { new AudioClip() }), ("deathSound", new AudioClip()), ("heartbeatAS", player.GetComponent<AudioSource>()));
            player.AddComponent<PlayerSkills>();
            Set(player.AddComponent<FightMode>(), ("shield", shield), ("startSounds", new[] { new AudioClip() }),
                ("swingSounds", new[] { new AudioClip() }));
            // The shield is deactivated only after FightMode has been handed it, so that reference
            // points to an object that starts hidden.
            shield.SetActive(false);
            // The hold parent is the same RightHand that the attack poses move.
            Set(player.AddComponent<EquipItem>(), ("holdParent", hand.transform));
            player.AddComponent<PlayerIK>();
            player.AddComponent<PlayerAutoPickUp>();
            player.AddComponent<PlayerAnim>();
            Set(player.AddComponent<PlayerFootsteps>(), ("leftFoot", Go("LeftFoot", player).transform), ("rightFoot", Go("RightFoot", player).transform),
                ("forestRunParticle", Go("ForestRunParticle", player).AddComponent<ParticleSystem>()),
                ("desertRunParticle", Go("DesertRunParticle", player).AddComponent<ParticleSystem>()));
            player.AddComponent<DrunkEffect>();
            player.AddComponent<InteractionCalculation>();

            // PlayerArmor gets the SkinnedMeshRenderers of the Body and Hat children made above,
            // which is why those must exist before it.
            Set(Go("Armor", player).AddComponent<PlayerArmor>(), ("playerBody", model.GetComponent<SkinnedMeshRenderer>()),
                ("hat", hat.GetComponent<SkinnedMeshRenderer>()), ("normalBodyMat", new Material()), ("menuBodyMat", new Material()));
            var backpack = Go("Backpack", player, typeof(MeshRenderer));
            backpack.tag = "Bagpack";
            backpack.GetComponent<MeshRenderer>().materials = new[] { new Material(), new Material() };
            Set(backpack.AddComponent<PlayerBackpackExtensions>(), ("itemParent", Go("BackpackItems", backpack).transform));
            var light = Go("PlayerLight", player, typeof(Light));
            // LightManager is a scene root of its own, not a child of the player, with an empty
            // playerLights list; its Backpack tag is the one BackpackLamp's LampManager gets in
            // ItemPrefabs.
            Set(new GameObject("LightManager").AddComponent<LightManager>(), ("playerLight", light.GetComponent<Light>()), ("playerLights", new System.Collections.Generic.List<string>()),
                ("lightTags", new System.Collections.Generic.List<LightManager.LightTag> { LightTag("Default"), LightTag("Backpack") }));

            // From (0, 12, -3) the origin lies 12 down and 3 ahead, about 76 degrees below level,
            // so the 77 degree pitch points the camera almost straight at the player's start; the
            // offset field is the same 12.
            var camera = At(Go("Main Camera", null, typeof(Camera), typeof(PostProcessVolume)), 0, 12, -3);
            camera.tag = "MainCamera";
            camera.transform.rotation = Quaternion.Euler(77, 0, 0);
            // The interaction camera is a child, so it moves and turns with the main camera.
            var interactionCamera = Go("InteractionCamera", camera, typeof(Camera));
            Set(camera.AddComponent<ThirdPersonCamera>(), ("canRotate", true), ("rotationTime", 0.5f), ("offset", 12f), ("smooth", 5f),
                ("player", player.transform), ("interactionCamera", interactionCamera.GetComponent<Camera>()));
            camera.AddComponent<CameraZoom>();
            return player;
        }

        /// <summary>
        /// The intensity curve is 1 at time 0, falls to 0 by 0.25, stays 0 until 0.5 and is back at
        /// 1 by 0.75, holding 1 after that; shadow intensity stays at 1 throughout.
        /// </summary>
        static LightManager.LightTag LightTag(string tag) => new LightManager.LightTag
        {
            tag = tag, maxIntensity = 1, maxShadows = 1, range = 10, angle = 60,
            lightIntensity = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.25f, 0), new Keyframe(0.5f, 0), new Keyframe(0.75f, 1)),
            shadowsIntensity = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1)),
        };

        /// <summary>A blank placeholder texture.</summary>
        static Texture2D Art(string name) => new Texture2D(2, 2) { name = name };
    }
}
