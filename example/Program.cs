using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start. The scripts are hosted by an engine, so this plays the host's part and no more: it
/// builds the Login scene's objects, and the Loading scene's when that level loads, runs the
/// stand-in engine's frames, prints each level as it loads and ends when "Lobby" is loaded.
/// </summary>
public static class Program
{
    public static int Main()
    {
        bool lobby = false;
        Login login = null;
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            Console.WriteLine("Level loaded: " + scene.name);
            if (scene.name == "Login")
            {
                login = new GameObject("Login").AddComponent<Login>();
                login.failMenu = new GameObject("failMenu");
                login.failMenu.SetActive(false);
            }
            else if (scene.name == "Loading")
            {
                Loading loading = new GameObject("Loading").AddComponent<Loading>();
                loading.notFound = new GameObject("notFound");
                loading.notFound.SetActive(false);
            }
            else if (scene.name == "Lobby")
            {
                lobby = true;
            }
        };
        Application.LoadLevel("Login");
        Host.RunUntil(() => lobby || (login != null && login.failMenu.activeSelf), 10f);
        if (!lobby)
        {
            Console.WriteLine("No connection: the fail menu is shown.");
            return 1;
        }
        return 0;
    }
}
