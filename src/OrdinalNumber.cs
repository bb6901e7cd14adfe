/// <summary>
/// A number written with its English ordinal suffix: 1st, 2nd, 3rd, 4th, 11th, 12th, 13th, 21st.
/// </summary>
public class OrdinalNumber
{
    private int _number;

    public OrdinalNumber(int Number)
    {
        _number = Number;
    }

    public override string ToString()
    {
        string suffix = "th";
        int lastTwoDigits = System.Math.Abs(_number) % 100;

        // 11, 12 and 13 take "th" like the other teens.
        if (lastTwoDigits < 11 || lastTwoDigits > 13)
        {
            switch (lastTwoDigits % 10)
            {
                case 1:
                    suffix = "st";
                    break;
                case 2:
                    suffix = "nd";
                    break;
                case 3:
                    suffix = "rd";
                    break;
            }
        }

        return _number.ToString().Trim() + suffix;
    }
}
