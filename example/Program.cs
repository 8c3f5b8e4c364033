// The host's part: builds the chosen level as its scene would hold it, runs the frames and passes the player's typed input on.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using EVP;
using OG;
using Object = UnityEngine.Object;

Scenes.Setup();
if (args.Contains("multiplayer"))
{
    SceneTransaction.Instance.Put("game_type", GameType.MULTIPLAYER_FREE_RIDE);
}
// First argument "race" loads Race_1; anything else, or no argument, loads Level_1.
SceneManager.LoadScene(args.FirstOrDefault() == "race" ? "Race_1" : "Level_1");
// One frame gives the built scene its Awake and Start before any command is read.
Host.Frame(0.02f);

for (string _line; (_line = Console.ReadLine()) != null;)
{
    // Splits at the first space only, so "drive 10 -5" gives "drive" and "10 -5".
    string[] _words = _line.Trim().Split(' ', 2);
    string _argument = _words.ElementAtOrDefault(1);
    Transform _car = Object.FindObjectsOfType<VehicleStandardInput>().FirstOrDefault()?.transform;
    try
    {
        bool _number = int.TryParse(_words[0], out int _frames);
        // A number runs that many frames; "show", "type" and a blank line run none; any other word
        // runs one.
        _frames = _number ? _frames : _words[0] == "show" || _words[0] == "type" || _words[0] == "" ? 0 : 1;
        if (_words[0] == "key")
        {
            // The key is held for the next frame, which is the one frame this command then runs.
            Input.Press(Enum.Parse<KeyCode>(_argument));
        }
        else if (_words[0] == "type")
        {
            Object.FindObjectsOfType<InputField>()[0].text = _argument;
        }
        else if (_words[0] == "drive")
        {
            float[] _xz = _argument.Split(' ').Select(float.Parse).ToArray();
            // Puts the car at (x, 0, z); with no car or a missing number this throws.
            _car.position = new Vector3(_xz[0], 0, _xz[1]);
        }
        else if (_words[0] == "show")
        {
            foreach (Transform _transform in Object.FindObjectsOfType<Transform>())
            {
                string _path = _transform.gameObject.name;
                for (Transform _parent = _transform.parent; _parent; _parent = _parent.parent)
                {
                    _path = _parent.gameObject.name + "/" + _path;
                }
                Console.WriteLine(_path + " " + _transform.position);
            }
            Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.text != "").ToList().ForEach(t => Console.WriteLine("text " + t.gameObject.name + ": " + t.text));
            Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying).ToList().ForEach(a => Console.WriteLine("playing: " + a.clip.name));
            if (_car)
            {
                // Speed times 3.6 turns metres per second into km/h.
                Console.WriteLine("car: {0:0.0} km/h, fuel {1:0.00}", _car.GetComponent<VehicleController>().speed * 3.6f, _car.GetComponent<Gasoline>().fuel);
            }
        }
        else if (_frames == 1 && !_number)
        {
            // Any other word becomes a message to the MAIN-tagged object, with a null argument if
            // none was typed.
            GameObject.FindGameObjectWithTag(Constants.MAIN_TAG).SendMessage(_words[0], _argument);
        }
        for (int i = 0; i < _frames; i++)
        {
            Host.Frame(0.02f);
        }
    }
    catch (Exception e)
    {
        // The error is printed and the next line is read.
        Console.WriteLine("Error: " + e.Message);
    }
}
