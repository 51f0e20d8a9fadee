/*
 * Updates an organization's promotional title and text, plus logo image content with its content
 * type.
 */
namespace DRAVEVIO.DataTransferObjects.Organization
{
    public class OrganizationPromotionalInfoUpdateRequestDTO : BaseDTO
    {
        public string promotionalTitle { get; set; }
        public string promotionalContent { get; set; }
        public string logoImageContent { get; set; }
        public string logoImageContentType { get; set; }
    }
}
