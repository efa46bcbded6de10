/*
 * Builds text in one reused StringBuilder. S clears the buffer and starts it with a number, A
 * appends to it, and integers are written digit by digit.
 */
using System.Text;

public class StringFast
{
    private readonly StringBuilder _buffer;

    public StringFast(int capacity)
    {
        _buffer = new StringBuilder(capacity);
    }

    public StringFast S(int value)
    {
        _buffer.Length = 0;
        return A(value);
    }

    public StringFast A(string value)
    {
        _buffer.Append(value);
        return this;
    }

    public StringFast A(int value)
    {
        // Widened to long so that negating int.MinValue does not overflow.
        long rest = value;
        if (rest < 0)
        {
            _buffer.Append('-');
            rest = -rest;
        }
        var start = _buffer.Length;
        do
        {
            // Digits come out least significant first, so each one is inserted at start: 205 gives
            // 5, then 05, then 205.
            _buffer.Insert(start, (char) ('0' + rest % 10));
            rest /= 10;
        } while (rest > 0);
        return this;
    }

    public override string ToString()
    {
        return _buffer.ToString();
    }
}
