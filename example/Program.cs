// Does the engine's part for the two screens, as Unity does in the game: builds a screen's objects as
// its scene would, calls Start and runs the first frame, then runs a frame a line of standard input,
// clicking the buttons that the line names, and prints what the screen shows. See README.md.
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Returns 1 before anything is saved when the scene is missing or misspelled, since the match
    /// is exact and "levelselection" is refused. Otherwise it returns 0, whether input ran out or a
    /// script left for a scene outside the two. After such a leave, no more input is read.
    /// </summary>
    public static int Main(string[] args)
    {
        if (args.Length == 0 || args[0] is not ("Vehicleselect" or "LevelSelection"))
        {
            Console.Error.WriteLine("usage: SCENE [key=value ...], SCENE being Vehicleselect or LevelSelection");
            return 1;
        }
        // Saving comes before the Game is made because its constructor already runs Start and the
        // first Update, which read the saved values.
        Save(args.Skip(1));
        var game = new Game(args[0]);
        Console.Write(game.Show());
        string line;
        while (game.Scene != null && (line = Console.ReadLine()) != null)
        {
            game.Step(line);
            if (game.Scene != null) Console.Write(game.Show());
        }
        return 0;
    }

    /// <summary>Saves each key=value as a saved game holds it: whole numbers as ints, numbers with a point as floats.</summary>
    public static void Save(IEnumerable<string> pairs)
    {
        // Each pair needs an '='. The key is the text before the first one and the value is all
        // after it, so "a=b=c" saves "b=c" under "a". The order of tries decides the type: "3000"
        // becomes an int, "0.5" fails as an int and becomes a float, and "1e3" or "car1", having
        // no point, stay strings.
        foreach (var pair in pairs)
        {
            var (key, value) = (pair[..pair.IndexOf('=')], pair[(pair.IndexOf('=') + 1)..]);
            if (int.TryParse(value, CultureInfo.InvariantCulture, out int whole)) PlayerPrefs.SetInt(key, whole);
            else if (value.Contains('.') && float.TryParse(value, CultureInfo.InvariantCulture, out float number)) PlayerPrefs.SetFloat(key, number);
            else PlayerPrefs.SetString(key, value);
        }
    }
}

/// <summary>
/// Holds one screen at a time. The button map and script are rebuilt by each Load, while objects,
/// saved values, input and the requested scene live in the engine's statics and outlast any one
/// Game.
/// </summary>
public class Game
{
    /// <summary>
    /// Buttons by the exact command that clicks them, such as "vehicleSelect 2" or "Level7". The
    /// first word is the message sent and the second, when present, is its int argument.
    /// </summary>
    readonly Dictionary<string, Button> buttons = new();
    MonoBehaviour script;

    /// <summary>The loaded screen; null once a script has loaded a scene outside this project.</summary>
    public string Scene { get; private set; }

    public Game(string scene)
    {
        // Every frame lasts a fixed 0.1 s, so easing is the same on each run, and the tests'
        // widths and camera positions rest on it.
        Time.deltaTime = 0.1f;
        Load(scene);
    }

    /// <summary>
    /// Clearing the scene list and buttons first keeps the old screen out of Show and Click.
    /// Clearing levelToLoad keeps the request that led here from loading again. A load asked for
    /// during this first Update waits for the next Frame.
    /// </summary>
    void Load(string scene)
    {
        GameObject.scene.Clear();
        buttons.Clear();
        Application.levelToLoad = null;
        Scene = scene;
        var host = Make(scene);
        host.AddComponent<AudioSource>();
        if (scene == "Vehicleselect") BuildVehicleScreen(host);
        else BuildLevelScreen(host);
        script.SendMessage("Start");
        script.SendMessage("Update");
    }

    void BuildVehicleScreen(GameObject host)
    {
        var cars = host.AddComponent<CarSelection>();
        script = cars;
        cars.smooth = 5;
        cars._Camera = Make("Camera");
        cars._Camera.transform.position = new Vector3(-397.11f, 1, -10);
        cars.TotalCoin = Make("TotalCoin").AddComponent<Text>();
        // The inner Make runs first, so PricePanel is made, and shown, before its child Cost, and
        // hiding the panel hides the price with it.
        cars.Cost = Make("Cost", Make("PricePanel")).AddComponent<Text>();
        cars.insufficient = Make("Insufficient").AddComponent<Text>();
        cars.insufficient.text = "Not enough coins";
        cars.performance = Make("Performance").AddComponent<Image>();
        // The pictures are sprites named performance1 to performance4, so Show's
        // sprite=performance4 tells that entry 3 was set.
        cars.performanceTex = Placeholders("performance");
        cars.vehicle = Make("Vehicle").AddComponent<Image>();
        cars.vehicleTex = Placeholders("vehicle");
        cars.busBttnContainer = Make("BusBttnContainer").AddComponent<Image>();
        cars.lockIcon = new Image[4];
        for (int i = 0; i < 4; i++)
        {
            // Car button i is clicked by "vehicleSelect i" and holds Lock(i+1), so lockIcon[i],
            // Car(i+1) and the saved key car(i+1) all mean one car.
            var car = Wire(Make("Car" + (i + 1), cars.busBttnContainer.gameObject), "vehicleSelect " + i);
            cars.lockIcon[i] = Make("Lock" + (i + 1), car.gameObject).AddComponent<Image>();
        }
        Wire(Make("Left_Bttn"), "left_bttn");
        Wire(Make("Right_Bttn"), "right_bttn");
        cars.buy = Wire(Make("Buy"), "Buy_bttn");
        cars.select = Wire(Make("Select"), "Select_bttn");
        Wire(Make("Drive"), "Drive_bttn");
        Wire(Make("Back"), "Back_bttn");
    }

    void BuildLevelScreen(GameObject host)
    {
        var levels = host.AddComponent<LevelSelection>();
        script = levels;
        levels.smooth = 5;
        levels.minSwipeDistX = levels.minSwipeDistY = 50;
        levels.btnContainer = new Image[2];
        for (int j = 0; j < 2; j++)
        {
            // Set j's container gets levels j*10+1 to j*10+10, so set 0 holds Level1 to Level10
            // and set 1 holds Level11 to Level20, each with a Text child for its label.
            Wire(Make("Set" + (j + 1)), "_currentBttnSet " + j);
            levels.btnContainer[j] = Make("BttnContainer" + (j + 1)).AddComponent<Image>();
            for (int k = j * 10 + 1; k <= j * 10 + 10; k++)
            {
                var level = Wire(Make("Level" + k, levels.btnContainer[j].gameObject), "Level" + k);
                Make("Text", level.gameObject).AddComponent<Text>();
            }
        }
        Wire(Make("Left_Bttn"), "left_bttn");
        Wire(Make("Right_Bttn"), "right_bttn");
        Wire(Make("Back"), "LevelSelection_Back");
    }

    /// <summary>
    /// Every new object joins the scene list as it is made, and Show lists them in that order,
    /// indented by depth, so a child must be made after its parent to appear beneath it.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null)
    {
        var made = new GameObject(name);
        made.transform.parent = parent?.transform;
        return made;
    }

    static Sprite[] Placeholders(string kind) =>
        Enumerable.Range(1, 4).Select(i => new Sprite { name = kind + i }).ToArray();

    Button Wire(GameObject made, string handler) => buttons[handler] = made.AddComponent<Button>();

    /// <summary>
    /// Runs one line: a handler's name, with its number where it takes one, clicks its button;
    /// "Escape" presses that key; "swipe DX DY" touches on this frame and lifts DX, DY away on the next.
    /// </summary>
    public void Step(string line)
    {
        // Splitting without empty entries and joining again trims the line and collapses repeated
        // spaces. A blank line becomes "" and just runs a frame.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var command = string.Join(' ', words);
        // A swipe takes two frames: this one sees the touch begin at (400, 300), and the Frame
        // below sees it end. For example, "swipe -100 0" ends at (300, 300).
        if (words.Length == 3 && words[0] == "swipe")
        {
            var start = new Vector2(400, 300);
            Input.touches = [new Touch { phase = TouchPhase.Began, position = start }];
            Frame();
            var end = new Vector2(start.x + float.Parse(words[1], CultureInfo.InvariantCulture), start.y + float.Parse(words[2], CultureInfo.InvariantCulture));
            Input.touches = [new Touch { phase = TouchPhase.Ended, position = end }];
        }
        else if (command == "Escape") Input.keysDown.Add(KeyCode.Escape);
        else if (command != "") Click(command, words);
        Frame();
    }

    /// <summary>
    /// An unknown or refused command prints why and sends nothing, though Step still runs the
    /// frame. Visibility counts through parents, so a button under a hidden panel can't be clicked.
    /// With no number, a one-parameter method receives null.
    /// </summary>
    void Click(string command, string[] words)
    {
        if (!buttons.TryGetValue(command, out var button)) Console.WriteLine("no button for " + command);
        else if (!button.interactable || !button.gameObject.activeInHierarchy) Console.WriteLine(command + " can't be clicked");
        else script.SendMessage(words[0], words.Length > 1 ? int.Parse(words[1]) : null);
    }

    /// <summary>
    /// Input is cleared after Update, so each key and touch is seen by one frame only. The two
    /// screens of this project load in place, and any other name ends the run by leaving Scene
    /// null.
    /// </summary>
    void Frame()
    {
        script.SendMessage("Update");
        Input.touches = [];
        Input.keysDown.Clear();
        if (Application.levelToLoad is not string next) return;
        Console.WriteLine("loaded " + next);
        if (next is "Vehicleselect" or "LevelSelection") Load(next);
        else Scene = null;
    }

    /// <summary>Each shown object, indented under its parent, then every saved value.</summary>
    public string Show()
    {
        var shown = new StringBuilder();
        // Hidden objects, and everything under them, are left out, so a hidden object has no line.
        foreach (var made in GameObject.scene.Where(g => g.activeInHierarchy))
        {
            for (var up = made.transform.parent; up != null; up = up.parent) shown.Append("  ");
            shown.Append(made.name);
            if (made.GetComponent<Text>() is Text text) shown.Append($" \"{text.text}\"");
            if (made.GetComponent<Image>()?.overrideSprite is Sprite sprite) shown.Append(" sprite=" + sprite.name);
            // Only Images with children get a width, which on these screens means the button
            // containers.
            if (made.GetComponent<Image>() is Image container && made.transform.childCount > 0)
                shown.Append(" width=" + Number(container.rectTransform.sizeDelta.x));
            if (made.transform.position.x != 0) shown.Append(" x=" + Number(made.transform.position.x));
            if (made.GetComponent<AudioSource>() is AudioSource audio) shown.Append(" volume=" + Number(audio.volume));
            if (made.GetComponent<Button>() is Button button) shown.Append(button.interactable ? " clickable" : " closed");
            // The null-conditional gives null, not false, when the component is missing, so only a
            // disabled Text or Image adds "off".
            if (made.GetComponent<Text>()?.enabled == false || made.GetComponent<Image>()?.enabled == false) shown.Append(" off");
            shown.AppendLine();
        }
        // Saved values follow in ordinal key order, formatted invariantly so a float shows as 0.5,
        // and a blank line ends each frame's output.
        foreach (var (key, value) in PlayerPrefs.saved)
            shown.AppendLine(key + "=" + Convert.ToString(value, CultureInfo.InvariantCulture));
        return shown.AppendLine().ToString();
    }

    /// <summary>
    /// Shows at most two decimals with trailing zeros dropped, so 350 shows as "350" and -385.60 as
    /// "-385.6".
    /// </summary>
    static string Number(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);
}
