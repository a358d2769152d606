using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Scene components do their work in the player loop (C1, C2).</summary>
public class ComponentTests
{
    static void Frames(int n, float dt = 0.05f) { for (int i = 0; i < n; i++) Engine.Frame(dt); }

    [Fact]
    public void DecorativeLoopsTurnScaleFillSortAndMove()
    {
        Engine.Reset();
        GameObject pin = null, spoke = null, bar = null, depth = null, mover = null, fade = null, pulse = null;
        var copies = new[] { typeof(ROTA), typeof(G49.ROTA), typeof(STRIPPER.ROTA), typeof(QuestionTween), typeof(G49.QuestionTween), typeof(STRIPPER.QuestionTween) };
        var tweened = new GameObject[copies.Length];
        Engine.Build(() =>
        {
            for (int i = 0; i < copies.Length; i++)
            {
                tweened[i] = new GameObject(copies[i].FullName);
                var c = tweened[i].AddComponent(copies[i]);
                var speed = copies[i].GetField("Speed");
                if (speed != null) speed.SetValue(c, 2);
            }
            bar = new GameObject("bar"); bar.AddComponent<CircularBar>(); bar.AddComponent<G49.CircularBar>(); bar.AddComponent<STRIPPER.CircularBar>();
            depth = new GameObject("depth"); depth.AddComponent<UIDepth>().order = 7; depth.AddComponent<G49.UIDepth>(); depth.AddComponent<G50.UIDepth>();
            mover = new GameObject("mover"); mover.AddComponent<testMove>(); mover.AddComponent<G49.testMove>(); mover.AddComponent<STRIPPER.testMove>();
            fade = new GameObject("fade", typeof(CanvasGroup)); fade.AddComponent<FadeIn>();
            pulse = new GameObject("pulse"); pulse.AddComponent<Pulse>();
            pin = new GameObject("pin"); pin.AddComponent<BoxCollider2D>().isTrigger = true; pin.AddComponent<SpinTrigger>(); pin.AddComponent<G49.SpinTrigger>();
            spoke = new GameObject("spoke", typeof(BoxCollider2D), typeof(Rigidbody2D));
            spoke.transform.position = new Vector3(5, 0, 0);
        });
        var moved = mover.GetComponent<testMove>().ObjectPosY;
        moved.anchoredPosition = new Vector2(3, 50);
        Frames(2);
        spoke.transform.position = new Vector3(0.5f, 0, 0);
        Frames(8);

        Assert.NotEqual(0f, pin.transform.localEulerAngles.z);
        foreach (var go in tweened)
            Assert.True(go.transform.localScale.x > 1.01f, go.name + " scales");
        Assert.NotEqual(0f, tweened[0].transform.localEulerAngles.z);
        Assert.InRange(bar.GetComponent<CircularBar>().circularSilder.fillAmount, 0.3f, 0.6f);
        Assert.InRange(bar.GetComponent<STRIPPER.CircularBar>().circularSilder.fillAmount, 0.3f, 0.6f);
        Assert.True(depth.GetComponent<Canvas>().overrideSorting);
        Assert.Equal(new Vector2(3, 0), moved.anchoredPosition);
        fade.GetComponent<FadeIn>().fadeInUpdate(0.4f);
        Assert.Equal(0.4f, fade.GetComponent<CanvasGroup>().alpha);
        Frames(30);
        Assert.Null(pulse.GetComponent<Pulse>());
        Assert.Equal(Vector3.one, pulse.transform.localScale);
    }

    [Fact]
    public void HighlightingControllersSetTheirObjectsState()
    {
        Engine.Reset();
        GameObject keys = null, flash = null, spectrum = null, occluder = null, wall = null, turn = null, doomed = null;
        Engine.Build(() =>
        {
            keys = new GameObject("keys"); keys.AddComponent<HighlightingController>();
            flash = new GameObject("flash"); flash.AddComponent<FlashingController>();
            spectrum = new GameObject("spectrum"); spectrum.AddComponent<SpectrumController>();
            occluder = new GameObject("occluder"); occluder.AddComponent<StaticOccluderController>();
            wall = new GameObject("wall"); var w = wall.AddComponent<WallMovementController>(); w.moveY = true;
            turn = new GameObject("turn"); var r = turn.AddComponent<RotationController>(); r.speedX = r.speedY = 0;
            doomed = new GameObject("doomed"); doomed.AddComponent<DelayedDestroyController>();
        });
        Input.Press(KeyCode.Tab);
        Frames(1);
        Assert.True(keys.GetComponent<HighlightableObject>().constantly);
        Input.Press(KeyCode.Z);
        Frames(1);
        Assert.False(keys.GetComponent<HighlightableObject>().constantly);
        Assert.True(occluder.GetComponent<HighlightableObject>().occluder);
        Assert.True(spectrum.GetComponent<HighlightableObject>().constantly);
        var red = spectrum.GetComponent<HighlightableObject>().constantColor;
        Assert.True(red.r == 1f && red.g < 0.1f && red.b == 0f);
        Frames(20);
        Assert.False(flash.GetComponent<HighlightableObject>().flashing);
        Assert.True(spectrum.GetComponent<HighlightableObject>().constantColor.g > 0.5f);
        Assert.True(wall.transform.position.y > 0.5f && wall.transform.position.x == 0);
        Assert.InRange(turn.transform.eulerAngles.z, 43f, 45f);
        Frames(40);
        Assert.True(flash.GetComponent<HighlightableObject>().flashing);
        Assert.True(doomed == null);
    }
}
