/*
 * Carries one scale reading: the weight in Result, plus info and error text that the ReadScale
 * implementations append to line by line.
 */
namespace KDS_Android.Waga
{
    public struct DataFromScaleStruct
    {
        public DataFromScaleStruct(string p_InfoMessage, string p_ErrorMessage, decimal p_Result)
        {
            InfoMessage = p_InfoMessage;
            ErrorMessage = p_ErrorMessage;
            Result = p_Result;
        }
        public string InfoMessage { get; set; }
        public string ErrorMessage { get; set; }
        public decimal Result { get; set; }
    }
}
