/*
 * Stores boolean flags packed into an int array, 32 to each element: position p lives in bit p %
 * 32 of element p / 32. One constructor allocates num zeroed ints; the other wraps the given array
 * as is, so updates write into the caller's array. Reads out of range give false or 0, and writes
 * out of range change nothing.
 */
namespace DivinaMProtocol.Tutorial
{
    public class FlagArray
    {
        int[] intValues;

        public FlagArray(int num)
        {
            intValues = new int[num];
        }

        public FlagArray(int[] flags)
        {
            // No copy is made; a null array makes later reads of Length throw
            // NullReferenceException.
            intValues = flags;
        }

        public bool isEmpty
        {
            get
            {
                for (int i = 0, n = intValues.Length; i < n; i++)
                {
                    int flag = intValues[i];
                    if (flag != 0)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public bool CheckFlag(int position)
        {
            if (position < 0)
            {
                return false;
            }

            bool isActive = false;

            // 處存在第幾個整數位上
            int flagsIndex = position / 32;
            // 在該整數的第幾個位元上
            int bitIndex = position % 32;

            // Example: position 37 gives element 1, bit 5; position 40 on a one-element array
            // returns false.
            if (flagsIndex < intValues.Length)
            {
                int flag = (intValues[flagsIndex] >> bitIndex) & 1;
                isActive = (flag != 0);
            }

            return isActive;
        }

        public bool UpdateFlag(int position, bool isActive)
        {
            if (position < 0)
            {
                return false;
            }

            // 處存在第幾個整數位上
            int flagsIndex = position / 32;
            if (flagsIndex >= intValues.Length)
            {
                return false;
            }

            // 在該整數的第幾個位元上
            int bitIndex = position % 32;
            int flagValue = intValues[flagsIndex];
            // For bit 31 this is int.MinValue, which still sets only that bit.
            int bit = 1 << bitIndex;

            if (isActive)
            {
                flagValue |= bit;
            }
            else
            {
                flagValue &= ~bit;
            }

            intValues[flagsIndex] = flagValue;

            return true;
        }

        public void SetInt32(int index, int value)
        {
            // An out-of-range index is ignored silently, with no result to report it.
            if (index >= 0 && index < intValues.Length)
            {
                intValues[index] = value;
            }
        }

        public int GetInt32(int index)
        {
            if (index < 0 || index >= intValues.Length)
            {
                return 0;
            }

            return intValues[index];
        }
    }
}
