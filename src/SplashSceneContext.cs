/*
 * Context for the splash scene that adds nothing to the base Context.
 */
using UnityEngine;
using Obdalio.Modules.Scene;

public class SplashSceneContext : Obdalio.Modules.Scene.Context {}
