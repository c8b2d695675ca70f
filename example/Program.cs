// The host's part: the stand-in server, the start scene, frames until "Landing", the Landing scene, and what it reached.
using System;
using System.Linq;
using UnityEngine;

string url = args.Length > 0 ? args[0] : "http://127.0.0.1:8765";
using GameServer server = new GameServer(url);
new GameObject("UICamera");
new GameObject("SDKManager").AddComponent<SDKManager>();
Game game = new GameObject("Game").AddComponent<Game>();
game.loginInIP = url;
game.orderUrl = url + "/order/";
game.serverUrl = url + "/notice/";
Engine.Run(10, () => Application.loadedLevelName == "Landing");

GameObject freeLandBtn = new GameObject("FreeLandBtn");
freeLandBtn.SetActive(false);
new GameObject("Landing").AddComponent<Landing>().freeLandBtn = freeLandBtn;
Engine.Run(1, () => server.Requests.Any(r => r.path == "/devicelogin/"));

Console.WriteLine("Level reached: " + Application.loadedLevelName);
// The ConcurrentQueue is read as a snapshot, in the order the server received the requests.
foreach (var request in server.Requests)
    Console.WriteLine("Server got " + request.path + ": " + string.Join("&", request.form.Select(f => f.Key + "=" + f.Value)));
