using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine's state is one for the whole run, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the scenes that the host builds, in game time, with the input that the host would feed.
/// </summary>
static class Play
{
    public static void Load(string scene, bool debug = false)
    {
        Scenes.Register(debug, "127.0.0.1");
        Input.touchCount = 0;
        Input.mousePosition = Pixel(new Vector3(-6, 0));
        Engine.Load(scene);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Step();
    }

    public static void Seconds(float seconds)
    {
        Frames((int)Math.Round(seconds * 60));
    }

    public static void Press(object keyOrButton)
    {
        Input.down.Add(keyOrButton);
        Frames(1);
    }

    public static Vector3 Pixel(Vector3 world)
    {
        return new Vector3(960 + 120 * world.x, 540 + 120 * world.y);
    }

    /// <summary>
    /// Moves the mouse to that world point in even steps over the frames.
    /// </summary>
    public static void Drag(Vector3 world, int frames)
    {
        Vector3 from = Input.mousePosition;
        for (int i = 1; i <= frames; i++)
        {
            Input.mousePosition = Vector3.Lerp(from, Pixel(world), (float)i / frames);
            Frames(1);
        }
    }

    /// <summary>
    /// Runs frames until done holds, waiting for the network between them.
    /// </summary>
    public static bool Until(Func<bool> done)
    {
        for (int i = 0; i < 400 && !done(); i++)
        {
            Frames(1);
            Thread.Sleep(5);
        }
        return done();
    }

    public static T[] All<T>()
    {
        return UnityEngine.Object.FindObjectsOfType<T>();
    }

    public static PointOfEffectController Gripper(int player)
    {
        return All<PointOfEffectController>()[player - 1];
    }

    public static GameObject[] Pieces()
    {
        return GameObject.FindGameObjectsWithTag("food");
    }

    public static GameObject[] Held(int player)
    {
        return Pieces().Where(Gripper(player).HasGrippedThatFood).ToArray();
    }

    public static float Distance(Component a, Component b)
    {
        return (float)Math.Sqrt((a.transform.position - b.transform.position).sqrMagnitude);
    }
}
