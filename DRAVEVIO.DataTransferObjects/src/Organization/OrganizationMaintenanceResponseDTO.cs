/*
 * Response form of the maintenance window, adding no fields.
 */
namespace DRAVEVIO.DataTransferObjects.Organization
{
    public class OrganizationMaintenanceResponseDTO : OrganizationMaintenanceBaseDTO
    {
    }
}
