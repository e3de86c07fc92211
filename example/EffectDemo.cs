// The battle code's part (not in this program): a character, an effect prefab in Resources, one
// make_particle2 call, then the effect's transforms and the character's animation for a few frames.
using System;
using UnityEngine;

public static class EffectDemo
{
    public static void Run()
    {
        gameSystem game = new GameObject("gameSystem").AddComponent<gameSystem>();
        // Steps one frame of 1/60 s, since GSYS.fps is 60; the loop below steps frames of the same
        // length.
        Engine.Step(1f / GSYS.fps);

        var chr = new GameObject("chr");
        chr.transform.position = new Vector3(-3, 0, 0);
        Animation anim = chr.AddComponent<Animation>();
        // Empty clips give the Animation states named wait and attack, which Play, IsPlaying and
        // anim["attack"] below look up by name.
        foreach (string m in new[] { "wait", "attack" }) anim.AddClip(new AnimationClip(), m);
        anim.Play("wait");
        new GameObject("hand").transform.SetParent(chr.transform, false);
        // The hand child sits at local (0.5,1,0); with the parent at (-3,0,0) and no rotation or
        // scale, that is world (-2.5,1,0). Its name matches the parts_name given to spark.
        chr.transform.GetChild(0).localPosition = new Vector3(0.5f, 1, 0);
        game.now_act_ply_obj = chr;
        game.now_ply_motion_name = "wait";
        game.cam_layer = 8;

        var prefab = new GameObject("fire");
        // The prefab is registered under the same path that make_particle2 is given below.
        Resources.Register("Effect/fire", prefab);
        prefab.transform.position = new Vector3(1, 2, 3);
        prefab.AddComponent<motion>().mo_dat = new[]
        {
            new MotionData { mo_name = "attack", wait = 0, fade_time = 0.05f, ply_spd = -2 },
            new MotionData { mo_name = "end", wait = 0.05f, fade_time = 1 },
        };
        var spark = new GameObject("spark");
        spark.transform.SetParent(prefab.transform, false);
        spark.AddComponent<parts_stalker2>().parts_name = "hand";

        var battle = new GameObject("battle").AddComponent<ParticleScript2>();
        battle.make_particle2("Effect/fire", 0.5f, 0, 0, 2, 2, 2, 90, -1, Vector3.zero, Vector3.zero, Vector3.zero, 100, "efe_fire", 0, true);
        GameObject efe = GameObject.Find("efe_fire");
        // Frame 0 prints before any step, so it shows the state right after make_particle2; frames
        // 1 to 5 each step once more first.
        for (int frame = 0; frame < 6; frame++)
        {
            if (frame > 0) Engine.Step(1f / GSYS.fps);
            Console.WriteLine("frame " + frame + ": " + chr.name + " plays " + (anim.IsPlaying("attack") ? "attack" : anim.IsPlaying("wait") ? "wait" : "nothing")
                + " at speed " + anim["attack"].speed);
            // GetComponentsInChildren includes efe's own transform, so efe prints before its
            // children.
            foreach (Transform t in efe.GetComponentsInChildren<Transform>())
                Console.WriteLine("  " + t.name + " position " + t.position + " rotation " + t.rotation.eulerAngles
                    + " scale " + t.lossyScale + " layer " + t.gameObject.layer);
        }
    }
}
