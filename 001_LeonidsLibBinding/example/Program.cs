// Example: a Leonids particle burst over the Mono.Android stand-in, which prints each call that reaches the Java VM.
using System;
using Android.App;
using Android.Views;
using Com.Solromex.Leonids;

const int StarDrawableId = 0x7f080001;

Console.WriteLine("Leonids over the Java VM stand-in, the calls it receives:");
var activity = new Activity();
var board = new View();
var particles = new ParticleSystem(activity, 80, StarDrawableId, 1000);
particles.SetSpeedRange(0.1f, 0.25f);
particles.SetRotationSpeed(144);
particles.SetFadeOut(300);
particles.OneShot(board, 60);
