/*
 * Moves the player and keeps the UI up to date. FixedUpdate reads the movement axes to move the
 * Rigidbody2D, flips the sprite and gun holder, sets the run animation and refreshes the health
 * bar and text. Weapons call UseEnergy to spend from the shared Energy pool, and CollectItem
 * raises the watering-can count. That count is loaded from Save.txt at Start through ReadFile and
 * written back through WriteSave when the player touches a Portal-tagged trigger. Save.txt holds
 * one space-separated code and number per line.
 */
using UnityEngine.UI;
using System;
using System.IO;
using UnityEngine;

public class MainPlayer : MonoBehaviour
{
    public float speed = 10f;
    public Rigidbody2D player;
    Vector2 move;

    public GameObject Gun_Holder;

    /// <summary>
    /// Energy is the single pool that every weapon script checks before firing and reduces through
    /// UseEnergy.
    /// </summary>
    public int Energy = 999_999;
    public int Max_Energy = 999_999;

    Animator Animator;

    int Watering_Can;

    /// <summary>
    /// str and word are fields shared by WriteSave and ReadFile as scratch buffers, so both methods
    /// reset word after each line.
    /// </summary>
    string str, word;
    public Image Image_Helath;
    public Image Image_Energy;
    public Text Text_Health;
    public Text Text_Energy;
    float HealthNow;
    float MaxHealth;
    public Text Text_Watering_Can;

    // Start is called before the first frame update
    void Start()
    {
        Energy = Max_Energy;
        Text_Energy.text = Convert.ToString(Energy);
        // MaxHealth is taken from Have_Health once, here, and later divides the polled current
        // health to set the bar fill.
        MaxHealth = GetComponent<Have_Health>().Health;
        Text_Health.text = Convert.ToString(MaxHealth);
        Watering_Can = ReadFile("Watering_Can");
        Text_Watering_Can.text = Convert.ToString(Watering_Can);
        Animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Energy is subtracted with no lower bound, so callers must check Energy &gt;= the cost first,
    /// as the weapons do. The fill is Energy / Max_Energy: for example, 500000 of 999999 gives
    /// about 0.5.
    /// </summary>
    public void UseEnergy(int Energy_Use)
    {
        Energy -= Energy_Use;
        Text_Energy.text = Convert.ToString(Energy);
        Image_Energy.fillAmount = (float)Energy / Max_Energy;
    }

    /// <summary>
    /// Rewrites Save.txt so that the line whose code equals Kode becomes "Kode number". If no line
    /// matches, the pair is appended as a new last line.
    /// </summary>
    public void WriteSave(string Kode, int number)
    {
        bool IsCode = false;
        int col;

        StreamReader file = new StreamReader("Save.txt");
        // The array size is the file's character count plus one. Every line ReadLine returns
        // consumes at least one character, so this always leaves room for every line plus one
        // appended line.
        string[] LinesInFile = new string[file.ReadToEnd().Length + 1];
        file.Close();

        file = new StreamReader("Save.txt");
        int line = 0;
        while ((str = file.ReadLine()) != null)
        {
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] != ' ')
                {
                    word += str[i];
                }else
                {
                    // A word is compared only when a space ends it. For "Watering_Can 3",
                    // "Watering_Can" matches at the space and the line is replaced by the new
                    // pair. The trailing number is never compared because no space follows it.
                    if (word == Kode)
                    {
                        IsCode = true;
                        LinesInFile[line] = Kode + " " + number;
                    } else
                    {
                        LinesInFile[line] = str;
                    }
                    word = "";
                }
            }
            // Clearing word here keeps the unterminated tail of one line from being glued onto the
            // first word of the next.
            word = "";
            line += 1;
        }

        if (!IsCode)
        {
            file.Close();
            file = new StreamReader("Save.txt");
            // When the code was not found, its pair goes at index line, which is one past the last
            // line read, so one extra line is written back.
            col = line + 1;
            file.Close();
            file = new StreamReader("Save.txt");
            LinesInFile[line] = Kode + " " + number;

        }else
        {
            file.Close();
            file = new StreamReader("Save.txt");
            col = line;
        }

        file.Close();
        StreamWriter sw = new StreamWriter("Save.txt");

        // Writes exactly col entries, and StreamWriter replaces the previous contents of Save.txt.
        for (int i = 0; i < col; i++)
        {
            sw.WriteLine(LinesInFile[i]);
        }
        sw.Close();
    }

    /// <summary>
    /// Returns the text after the last space of a line, parsed as an integer, for the last line
    /// that contains a space-terminated word equal to Kode. Returns 0 if no line matches.
    /// Convert.ToInt32 throws when that text is not an integer, and StreamReader throws when
    /// Save.txt does not exist.
    /// </summary>
    private int ReadFile(string Kode)
    {
        bool IsCode = false;
        int number = 0;

        StreamReader file = new StreamReader("Save.txt");

        while ((str = file.ReadLine()) != null)
        {
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] != ' ')
                {
                    word += str[i];
                }
                else
                {
                    if (word == Kode)
                    {
                        IsCode = true;
                    }
                    word = "";
                }
            }
            if(IsCode == true)
            {
                number = Convert.ToInt32(word);
            }
            // IsCode is reset for every line, so only the matching line's own number is parsed.
            IsCode = false;
            word = "";
        }

        file.Close();
        return number;
    }

    /// <summary>
    /// This trigger is the only place the watering-can count is written to disk. CollectItem
    /// changes it only in memory.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Portal")
        {
            WriteSave("Watering_Can", Watering_Can);
        }
    }

    public void CollectItem(string ItemCode)
    {
        if(ItemCode == "Watering_Can")
        {
            // Only the "Watering_Can" code is handled. Any other item code is ignored.
            Watering_Can += 1;
            Text_Watering_Can.text = Convert.ToString(Watering_Can);
        }
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Health is polled from Have_Health on each physics step instead of being pushed by it.
        HealthNow = GetComponent<Have_Health>().Health_Now;
        Image_Helath.fillAmount = HealthNow / MaxHealth;
        Text_Health.text = Convert.ToString(HealthNow);

        move.x = Input.GetAxis("Horizontal");
        move.y = Input.GetAxis("Vertical");
        // Uses fixedDeltaTime to match FixedUpdate. With speed 10 and one full axis the body moves
        // 10 units per second. Diagonal input is not normalised, so it moves about 14.1 units per
        // second.
        player.MovePosition(player.position + move * speed * Time.fixedDeltaTime);
        // Flip runs only when the facing sign disagrees with the input direction. Holding a
        // direction does not flip every step, and zero horizontal input keeps the last facing.
        if(move.x > 0 && transform.localScale.x < 0)
        {
            Flip();
        }
        if (move.x < 0 && transform.localScale.x > 0)
        {
            Flip();
        }

        // The 0.001 threshold lets the smoothed axis values that GetAxis returns while easing to
        // rest count as standing still.
        if (Mathf.Abs(move.x) > 0.001f || Mathf.Abs(move.y) > 0.001f)
        {
            Animator.SetBool("Run?", true);
        }
        else
        {
            Animator.SetBool("Run?", false);
        }
    }

    /// <summary>
    /// Negating both x scales keeps the player and Gun_Holder facing the same way. Each call
    /// toggles the facing.
    /// </summary>
    void Flip()
    {
        Vector3 Scaler = transform.localScale;
        Scaler.x *= -1;
        transform.localScale = Scaler;

        Scaler = Gun_Holder.transform.localScale;
        Scaler.x *= -1;
        Gun_Holder.transform.localScale = Scaler;
    }
}
