/*
 * A language given by its name and code.
 */
namespace DRAVEVIO.DataTransferObjects.User
{
    public class UserLanguageResponseDTO : BaseDTO
    {
        public string languageName { get; set; }
        public string languageCode { get; set; }
    }
}
