/*
 * Copies, concatenates, appends and compares arrays, reporting bad input through Log and returning
 * null or false instead of throwing. Most methods check for null and range problems first, then do
 * the work with Array.Copy or Array.Resize inside a try block that logs any exception and returns
 * the failure value. The methods keep no state and can be called in any order. The two
 * AreArraysTheSame overloads call HaveArraysTheSameLength first, so null and length rules are
 * decided in one place before any elements are compared.
 */
using System;

namespace Engine
{
    public static class ArrayUtilites
    {


        /// <summary>
        /// Returns a new array holding length elements of source starting at sourceStartPos. For
        /// example, source {1,2,3,4,5} with start 1 and length 3 gives {2,3,4}. Any failure gives
        /// null.
        /// </summary>
        public static T[] CreateArrayFromArray<T>(T[] source, int sourceStartPos, int length,
            bool showErrorIfNull = true)
        {
            if (source == null)
            {
                // showErrorIfNull only silences the null-source case; the range problems below are
                // logged regardless.
                if (showErrorIfNull)
                    Log.ErrorBadParameters();
                return null;
            }

            if (sourceStartPos < 0)
            {
                Log.ErrorBadParameters();
                return null;
            }

            // A negative length passes this check but makes new T[length] throw, which the catch
            // below logs before returning null.
            if (sourceStartPos + length > source.Length)
            {
                Log.Error("Range not in source: " + sourceStartPos + " + " + length + " > " + source.Length);
                return null;
            }

            try
            {
                T[] newA = new T[length];
                Array.Copy(source, sourceStartPos, newA, 0, length);
                return newA;
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// Makes a full shallow copy: for reference types both arrays point at the same element
        /// objects.
        /// </summary>
        public static T[] CreateArrayFromArray<T>(T[] source, bool showErrorIfNull = true)
        {
            if (source == null)
            {
                if (showErrorIfNull)
                    Log.ErrorDoesNotExist();
                return null;
            }

            try
            {
                T[] newA = new T[source.Length];
                Array.Copy(source, 0, newA, 0, source.Length);
                return newA;
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// Result is source1 followed by source2. For example, {1,2} and {3} give {1,2,3}, and two
        /// empty arrays give an empty array. Either source being null gives null.
        /// </summary>
        public static T[] CreateArrayFromArrays<T>(T[] source1, T[] source2, bool showErrorIfNull = true)
        {
            if (source1 == null || source2 == null)
            {
                if (showErrorIfNull)
                    Log.ErrorDoesNotExist();

                return null;
            }

            try
            {
                T[] newA = new T[source1.Length + source2.Length];
                Array.Copy(source1, 0, newA, 0, source1.Length);
                // source2 lands at offset source1.Length, directly after the first block.
                Array.Copy(source2, 0, newA, source1.Length, source2.Length);

                return newA;
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// Overwrites length elements of dest starting at destStartPos. dest keeps its size, so the
        /// target range must already fit inside it.
        /// </summary>
        public static bool CopyDataToArray<T>(ref T[] dest, int destStartPos, T[] source, int sourceStartPos, int length)
        {
            // Zero or negative length counts as bad input here and returns false, even though
            // copying nothing would be harmless.
            if (dest == null || (destStartPos < 0) || source == null || (sourceStartPos < 0) || (length <= 0))
            {
                Log.ErrorBadParameters();
                return false;
            }

            if (destStartPos + length > dest.Length)
            {
                Log.Error("Range not in dest: " + destStartPos + " + " + length + " > " + dest.Length);
                return false;
            }

            if (sourceStartPos + length > source.Length)
            {
                Log.Error("Range not in source: " + sourceStartPos + " + " + length + " > " + source.Length);
                return false;
            }

            try
            {
                Array.Copy(source, sourceStartPos, dest, destStartPos, length);
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// dest must be passed by ref because Array.Resize swaps in a new, larger array. Any other
        /// variable still holding the old array will not see the appended data.
        /// </summary>
        public static bool AppendToArray<T>(ref T[] dest, T[] source, int sourceStartPos, int length)
        {
            if (dest == null || source == null || sourceStartPos < 0 || length <= 0)
            {
                Log.ErrorBadParameters();
                return false;
            }

            if (sourceStartPos + length > source.Length)
            {
                Log.Error("Range not in source: " + sourceStartPos + " + " + length + " > " + source.Length);
                return false;
            }

            // The old length is captured before the resize because it becomes the offset where the
            // new elements start. For example, dest of length 3 plus length 2 grows to 5, and the
            // copy writes at indices 3 and 4.
            int destLength = dest.Length;

            try
            {
                Array.Resize(ref dest, destLength + length);
                Array.Copy(source, sourceStartPos, dest, destLength, length);
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true when both arrays are null and canBeNull is true, or when both are non-null
        /// with equal lengths. If only one array is null, the result is false whatever canBeNull
        /// is; canBeNull only decides whether that case is logged.
        /// </summary>
        public static bool HaveArraysTheSameLength<T>(T[] array1, T[] array2, string arrayName = null,
            bool canBeNull = true, bool showErrorIfNotTheSameLength = false)
        {
            string GetName()
            {
                // Builds a "(name) " prefix for log messages, or nothing when no name was given.
                if (!arrayName.HasContent())
                    return "";
                else
                    return "(" + arrayName + ") ";
            }

            if (array1 == null && array2 == null)
            {
                if (!canBeNull)
                {
                    Log.Error(GetName() + "Both arrays are null.");
                    return false;
                }

                return true;
            }

            if (array1 == null)
            {
                if (!canBeNull || showErrorIfNotTheSameLength)
                    Log.Error(GetName() + "Array 1 is null");
                return false;
            }

            if (array2 == null)
            {
                if (!canBeNull || showErrorIfNotTheSameLength)
                    Log.Error(GetName() + "Array 2 is null");
                return false;
            }

            if (array1.Length != array2.Length)
            {
                if (showErrorIfNotTheSameLength)
                    Log.Error(GetName() + String.Format("Lengths not the same ({0}, {1}).",
                        array1.Length,
                        array2.Length));

                return false;
            }

            return true;
        }

        /// <summary>
        /// Compares element by element and stops at the first difference. The flag only controls
        /// logging from the length check; an element mismatch is always logged. For example,
        /// {1,2,3} against {1,5,3} logs "Entry 1 is different (2 != 5)" and returns false.
        /// </summary>
        public static bool AreArraysTheSame(sbyte[] array1, sbyte[] array2, string arrayName = null,
            bool canBeNull = true, bool showErrorIfNotTheSame = false)
        {
            string GetName()
            {
                if (!arrayName.HasContent())
                    return "";
                else
                    return "(" + arrayName + ") ";
            }

            if (!HaveArraysTheSameLength(array1, array2, arrayName, canBeNull, showErrorIfNotTheSame))
                return false;

            // Once the length check has passed, a null array1 means array2 is null too, so two
            // nulls count as equal.
            if (array1 == null)
                return true;

            for (int i = 0; i < array1.Length; i++)
            {
                if (array1[i] != array2[i])
                {
                    Log.Error(GetName() + String.Format("Entry {0} is different ({1} != {2}).",
                        i,
                        array1[i],
                        array2[i]));
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Same as the sbyte overload, for byte arrays.
        /// </summary>
        public static bool AreArraysTheSame(byte[] array1, byte[] array2, string arrayName = null,
            bool canBeNull = true, bool showErrorIfNotTheSame = false)
        {
            string GetName()
            {
                if (!arrayName.HasContent())
                    return "";
                else
                    return "(" + arrayName + ") ";
            }

            if (!HaveArraysTheSameLength(array1, array2, arrayName, canBeNull, showErrorIfNotTheSame))
                return false;

            if (array1 == null)
                return true;

            for (int i = 0; i < array1.Length; i++)
            {
                if (array1[i] != array2[i])
                {
                    Log.Error(GetName() + String.Format("Entry {0} is different ({1} != {2}).",
                        i,
                        array1[i],
                        array2[i]));
                    return false;
                }
            }

            return true;
        }

    }
}
