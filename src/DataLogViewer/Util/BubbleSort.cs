namespace com.Lorvabex.DataLogViewer.Util
{
    /// <summary>
    /// Despite its name, an in-place ascending insertion sort. Arrays of length 0 or 1 are returned
    /// unchanged.
    /// </summary>
    static class BubbleSort
    {
        public static void Sort(double[] list)
        {
            for (int outerLoop = 0; outerLoop < list.Length - 1; outerLoop++)
            {
                // Loop though all the element in the array - starting at the bottom and moving up towards the top
                int startPosition = outerLoop;
                // The element to insert; larger elements before it are shifted up one place until
                // its slot is found.
                double valueCheck = list[startPosition + 1];
                while (list[startPosition] > valueCheck)
                {
                    // We can insert the element higher into the list without problems
                    list[startPosition + 1] = list[startPosition];
                    startPosition--;
                    // Stops before index -1 so list[startPosition] is never read out of range.
                    if (startPosition == -1)
                        break;            // We have reached the end of the list - no more to check
                }

                // We know that the element we are checking (defined in ValueCheck) should be held in the list below   ----   Insert the Element directly below the check position
                list[startPosition + 1] = valueCheck;
            }
        }
    }
}
