/*
 * WCF service contract whose only operation is one-way, so callers get no reply or fault back from
 * RunUpdater.
 */
namespace Bobcat.Shared
{
    using System.ServiceModel;

    [ServiceContract]
    internal interface IUpdateService
    {
        [OperationContract(IsOneWay = true)]
        void RunUpdater();
    }
}
