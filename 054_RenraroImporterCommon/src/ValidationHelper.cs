namespace Renraro.ImporterCommon
{
    public static class ValidationHelper
    {
        /// <summary>The worse of two outcomes: Failed over a broken length restriction over Ok over Unset.</summary>
        public static StateOfValidation PickWorst(StateOfValidation first, StateOfValidation second)
        {
            return rank(second) > rank(first) ? second : first;
        }

        private static int rank(StateOfValidation state)
        {
            switch (state)
            {
                case StateOfValidation.Failed:
                    return 3;
                case StateOfValidation.BreaksTextLengthRestriction:
                    return 2;
                case StateOfValidation.Ok:
                    return 1;
                default:
                    return 0;
            }
        }
    }
}
