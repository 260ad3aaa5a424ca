/*
 * Storage back ends to choose from: on-premise is 0 and Azure is 1.
 */
namespace Taltelor.EnterpriseBlazor.Enums;

public enum StorageTypes
{
    OnPremiseStorageService,
    AzureStorageService
}
