/*
 * One editable filter row in a search builder, bound to the SearchFilter it fills in, together
 * with that data class, its underscore-separated save format and the enums it uses. Command,
 * operator and delete clicks go to the DBManager with this box; SetCommand and SetOperator apply a
 * chosen code to the button text, the input layout and the filter. The AND, OR and NOT buttons set
 * flags directly and show their state by colour. Check validates and normalises the typed input
 * and copies it into the filter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SearchFilterBox : MonoBehaviour {
    private DBManager manager;
    public RectTransform mainRect;
    public GUIObject andButton, orButton, notButton, deleteButton, mainCommandButton, operatorButton;
    public GameObject singleInputParent, dualInputParent;
    public TMP_InputField singleInput, dualInputLeft, dualInputRight;
    public TextMeshProUGUI warningText;
    [HideInInspector]
    public SearchFilter filter;
    [HideInInspector]
    public int index;

    /// <summary>
    /// Each button's original colour is kept as its on colour; white marks off.
    /// </summary>
    private Color andColor, orColor, notColor;
    private const string emptyMessage = "Input cannot be empty.", negativeMessage = "Input cannot be negative.", rangeMessage = "Invalid range";

    /// <summary>
    /// Creates the filter, so it must run before Cleanup, Check or any setter.
    /// </summary>
    public void StartCall(DBManager dbm) {
        manager = dbm;
        mainCommandButton.buttons[0].onClick.AddListener(() => { CommandClicked(); });
        operatorButton.buttons[0].onClick.AddListener(() => { OperatorClicked(); });
        andButton.buttons[0].onClick.AddListener(() => { AndClicked(); });
        orButton.buttons[0].onClick.AddListener(() => { OrClicked(); });
        notButton.buttons[0].onClick.AddListener(() => { NotClicked(); });
        deleteButton.buttons[0].onClick.AddListener(() => { DeleteClicked(); });

        filter = new SearchFilter();
        andColor = andButton.images[0].color;
        orColor = orButton.images[0].color;
        notColor = notButton.images[0].color;
        warningText.SetText("");
    }

    //Set elements to defaults
    public void Cleanup() {
        // Codes 0 are the first enum members, Anagram and Less. AND is selected, and NOT is set to
        // false explicitly because NotClicked() without an argument would flip the current value.
        filter = new SearchFilter();
        SetCommand(0);
        SetOperator(0);
        AndClicked();
        NotClicked(false);
        warningText.SetText("");
    }

    //Do error checking on everything so the filter can be used later.
    //Returns true if everything checks out.
    public bool Check() {
        // Input is upper-cased. wildcards is reset first so that repeated checks don't add up; for
        // example "er?s*" under Anagram gives wildcards 2 and inputWithoutWildcards "ERS".
        string str = singleInput.text.ToUpper();
        filter.wildcards = 0;

        if(filter.command == SearchFilterCommand.Anagram || filter.command == SearchFilterCommand.Subanagram) {
            string withoutWildcard = "";
            for(int i = 0; i < str.Length; ++i) {
                if(str[i] == '?' || str[i] == '*')
                    ++filter.wildcards;
                else
                    withoutWildcard += str[i];
            }
            filter.inputWithoutWildcards = withoutWildcard;
        }
        
        // Writing the upper-case text back means the field shows what will be stored.
        singleInput.text = str;

        warningText.SetText("");
        // Range reads only the two dual inputs and needs both to be filled in.
        if(filter.opcode == SearchFilterOperator.Range) {
            if(dualInputLeft.text.Length <= 0 || dualInputRight.text.Length <= 0) {
                warningText.SetText(emptyMessage);
                return false;
            }

            // Text that is not a number, such as "-" alone or a value past int range, counts as
            // negative input.
            int left = int.TryParse(dualInputLeft.text, out left) ? left : -1;
            int right = int.TryParse(dualInputRight.text, out right) ? right : -1;

            if(left < 0 || right < 0) {
                warningText.SetText(negativeMessage);
                return false;
            }

            // Reversed bounds are swapped and the fields rewritten, so 9 and 3 become 3 to 9.
            if(left > right) { //Swap
                int temp = left;
                left = right;
                right = temp;

                dualInputRight.text = right.ToString();
                dualInputLeft.text = left.ToString();
            }

            filter.useNumber = true;
            filter.firstNumber = left;
            filter.secondNumber = right;
        } else {
            if(singleInput.text.Length <= 0) {
                warningText.SetText(emptyMessage);
                return false;
            }

            // SetCommand gives number commands this content type, so it marks the numeric path;
            // zero is accepted.
            if(singleInput.contentType == TMP_InputField.ContentType.IntegerNumber) {
                int num = int.TryParse(singleInput.text, out num) ? num : -1;

                if(num < 0) {
                    warningText.SetText(negativeMessage);
                    return false;
                }

                filter.firstNumber = num;
                filter.useNumber = true;
            } else {
                // Wildcards were counted from the text before this replacement, and the field then
                // shows the Alphagram form.
                if(filter.command == SearchFilterCommand.Anagram || filter.command == SearchFilterCommand.Subanagram)
                    singleInput.text = Utility.Alphagram(singleInput.text);

                filter.useNumber = false;
                filter.input = singleInput.text;
            }
        }

        return true;
    }

    //Button presses
    public void CommandClicked() {
        // Passes this box so the manager knows which row the click came from.
        manager.SelectSearchCommand(this);
    }

    //Called when a command is selected
    public void SetCommand(int commandCode) {
        // Lets a list position be used directly; 6 becomes Length.
        SetCommand((SearchFilterCommand) commandCode);
    }

    //Called when a command is selected
    public void SetCommand(SearchFilterCommand commandCode) {
        string name = SearchFilter.SearchFilterCommandString(commandCode);

        //Set button string
        mainCommandButton.texts[0].SetText(name);

        //All commands to the filter
        filter.command = commandCode;

        //Set input type (based on if we can expect a number or not)
        if(commandCode >= SearchFilterCommand.Length) {
            // This relies on enum order: members from Length on take numbers, so Vowels (9) gets
            // integer input and the operator button. Text commands reset the operator to Equal,
            // which also hides the range inputs.
            singleInput.contentType = TMP_InputField.ContentType.IntegerNumber;
            operatorButton.Active(true);
        } else {
            singleInput.contentType = TMP_InputField.ContentType.Standard;
            SetOperator(SearchFilterOperator.Equal);
            operatorButton.Active(false);
        }
    }

    //Button presses
    public void OperatorClicked() {
        // Passes this box so the manager knows which row to update.
        manager.SelectSearchOperator(this);
    }

    //Called when an operator is selected
    public void SetOperator(int opcode) {
        SetOperator((SearchFilterOperator) opcode);
    }

    //Called when an operator is selected
    public void SetOperator(SearchFilterOperator opcode) {
        string name = SearchFilter.SearchFilterOperatorString(opcode);

        //Set button thingy
        operatorButton.texts[0].SetText(name);

        //Everything to the filter
        filter.opcode = opcode;

        //Flip to range group if range
        if(name[0] == '-') {
            // The name starts with '-' only for Range, which needs the two bound inputs instead of
            // one.
            dualInputParent.SetActive(true);
            singleInputParent.SetActive(false);
        } else {
            dualInputParent.SetActive(false);
            singleInputParent.SetActive(true);
        }
    }

    /// <summary>
    /// AND and OR are exclusive: the chosen button takes its colour and the other turns white.
    /// </summary>
    public void AndClicked() {
        filter.and = true;
        andButton.images[0].color = andColor;
        orButton.images[0].color = Color.white;
    }

    public void OrClicked() {
        filter.and = false;
        andButton.images[0].color = Color.white;
        orButton.images[0].color = orColor;
    }

    public void NotClicked() {
        // The colour is chosen from the flag before it flips, so it shows the new state.
        if(!filter.not)
            notButton.images[0].color = notColor;
        else
            notButton.images[0].color = Color.white;
        filter.not = !filter.not;
    }

    public void NotClicked(bool b) {
        filter.not = b;
        if(b)
            notButton.images[0].color = notColor;
        else
            notButton.images[0].color = Color.white;
    }

    public void DeleteClicked() {
        manager.DeleteSearchFilter(this);
    }
}

//A group of search filters with valid lengths. This is what will actually be searched on
public class SearchFilterGroup {
    public List<SearchFilter> filters;
    public List<int> validLengths;

    public SearchFilterGroup() {
        filters = new List<SearchFilter>();
        validLengths = new List<int>();
    }
}

//A data representation of the search filter
//Effectively, filter constraints (e.x. anagram _ER?S, vowels >= 3, point value < 12) as opposed to search terms (e.x. PERCOLATED, PEREGRINE, PETERMAN).
public class SearchFilter {
    /// <summary>
    /// wildcards and inputWithoutWildcards are set only by SearchFilterBox.Check under Anagram or
    /// Subanagram; useNumber follows from the command when loaded or copied.
    /// </summary>
    public SearchFilterCommand command;
    public SearchFilterOperator opcode;
    public bool not, and;
    public int wildcards;
    public bool useNumber;
    public string input, inputWithoutWildcards;
    public int firstNumber, secondNumber;
    public List<string> patternMatch;
    public int minLength, maxLength;

    /// <summary>
    /// Defaults match the first command and the operator text commands use.
    /// </summary>
    public SearchFilter() {
        command = SearchFilterCommand.Anagram;
        opcode = SearchFilterOperator.Equal;
    }
    
    public SearchFilter(string str) {
        LoadString(str);
    }

    //Copy an input filter
    public SearchFilter(SearchFilter filter) {
        // Copies the fields SaveString writes, and derives useNumber from the command.
        command = filter.command;
        opcode = filter.opcode;
        not = filter.not;
        and = filter.and;
        input = filter.input;
        firstNumber = filter.firstNumber;
        secondNumber = filter.secondNumber;
        if(command >= SearchFilterCommand.Length)
            useNumber = true;
        else
            useNumber = false;
    }

    public string SaveString() {
        // Fields are joined in a fixed order, with bools as "True" or "False"; for example,
        // Length, MoreEqual, not false, and true, null input, 5, 0 give "6_2_False_True__5_0".
        char delimiter = '_';
        // An input containing '_' is joined back by LoadString, as the fields after it are fixed.
        return (((int)command).ToString() + delimiter + ((int)opcode).ToString() + delimiter + not.ToString() + delimiter + and.ToString() + delimiter + input + delimiter + firstNumber.ToString() + delimiter + secondNumber.ToString());
    }

    public void LoadString(string str) {
        // The first four pieces and the last two are fixed, and the input is whatever lies between
        // them. For example, "2_3_False_True_A_B_0_0" splits into 8 pieces, so the input joins 8 -
        // 6 = 2 pieces from index 4 into "A_B". With fewer than seven pieces the count turns
        // negative and string.Join throws.
        int i = 0;
        string[] split = str.Split('_');
        command = (SearchFilterCommand) int.Parse(split[i++]);
        opcode = (SearchFilterOperator) int.Parse(split[i++]);
        not = bool.Parse(split[i++]);
        and = bool.Parse(split[i++]);
        input = string.Join("_", split, i, split.Length - 6);
        i = split.Length - 2;
        firstNumber = int.Parse(split[i++]);
        secondNumber = int.Parse(split[i++]);
        if(command >= SearchFilterCommand.Length)
            useNumber = true;
        else
            useNumber = false;
    }

    //Get all commands as strings in an array
    public static string[] GetSearchFilterCommands() {
        // Works because the enum runs from 0 with CommandCount last, so array position i matches
        // command i and can be passed to SetCommand(int).
        int length = (int) SearchFilterCommand.CommandCount;
        string[] ret = new string[length];
        for(int i = 0; i < length; ++i)
            ret[i] = SearchFilterCommandString((SearchFilterCommand) i);
        return ret;
    }

    //Get all operators as a string in an array
    public static string[] GetSearchFilterOperators() {
        // The same position-to-code match holds for operators, so the list position can be passed
        // to SetOperator(int).
        int length = (int) SearchFilterOperator.OpCount;
        string[] ret = new string[length];
        for(int i = 0; i < length; ++i)
            ret[i] = SearchFilterOperatorString((SearchFilterOperator) i);
        return ret;
    }

    //Convert SearchFilterCommands to their string representation
    public static string SearchFilterCommandString(SearchFilterCommand comm) {
        // These are display labels; CommandCount and any unlisted value give "".
        switch(comm) {
            case SearchFilterCommand.Anagram: return "Anagram";
            case SearchFilterCommand.Subanagram: return "Subanagram";
            case SearchFilterCommand.Pattern: return "Pattern";
            case SearchFilterCommand.Contains: return "Contains Letters";
            case SearchFilterCommand.Length: return "Length";
            case SearchFilterCommand.Value: return "Point Value";
            case SearchFilterCommand.NumAnagrams: return "Number Anagrams";
            case SearchFilterCommand.Vowels: return "Vowels";
            case SearchFilterCommand.Consonants: return "Consonants";
            case SearchFilterCommand.LightConsonants: return "Light Consonants";
            case SearchFilterCommand.HeavyConsonants: return "Heavy Consonants";
            case SearchFilterCommand.Order: return "Order";
            case SearchFilterCommand.FrontHook: return "Front Hooks";
            case SearchFilterCommand.BackHook: return "Back Hooks";
            case SearchFilterCommand.FrontInner: return "Remove Front";
            case SearchFilterCommand.BackInner: return "Remove Back";
            case SearchFilterCommand.Seen: return "Number Quizzed";
            case SearchFilterCommand.Right: return "Number Correct";
            case SearchFilterCommand.Wrong: return "Number Wrong";
            case SearchFilterCommand.Score: return "Score";
            case SearchFilterCommand.Rank: return "Rank";
            case SearchFilterCommand.Last: return "Timestamp Contains";
            case SearchFilterCommand.Definition: return "Definition Contains";
            case SearchFilterCommand.Tag: return "Tag Contains";
            default: return "";
        }
    }

    //Convert SearchFilterOperators to their string representation
    public static string SearchFilterOperatorString(SearchFilterOperator op) {
        // Range's "-" is the character SetOperator tests to switch to two inputs.
        switch(op) {
            case SearchFilterOperator.Less: return "<";
            case SearchFilterOperator.LessEqual: return "<=";
            case SearchFilterOperator.MoreEqual: return ">=";
            case SearchFilterOperator.Equal: return "=";
            case SearchFilterOperator.Range: return "-";
            case SearchFilterOperator.More: return ">";
            default: return "";
        }
    }
}

//Text commands come before Length, number commands from Length on; CommandCount stays last
public enum SearchFilterCommand {
    /// <summary>
    /// Anagram through Tag are 0 to 5 and Length is 6, the threshold used for numeric input.
    /// </summary>
    Anagram, Subanagram, Pattern, Contains, Definition, Tag, Length, Value, NumAnagrams, Vowels, Consonants, LightConsonants, HeavyConsonants,
    Order, FrontHook, BackHook, FrontInner, BackInner, Seen, Right, Wrong, Score, Rank, Last, CommandCount
}

//In the order of SearchFilterOperatorString; OpCount stays last
public enum SearchFilterOperator {
    /// <summary>
    /// Less is 0 and More is 5; OpCount, at 6, sizes the operator list.
    /// </summary>
    Less, LessEqual, MoreEqual, Equal, Range, More, OpCount
}
