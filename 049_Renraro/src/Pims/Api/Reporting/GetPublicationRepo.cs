/*
 * Factory delegate: each call returns an IPublicationRepo from whatever method is bound to it.
 */
using Pims.Api.Reporting.Publications;

namespace Pims.Api.Reporting
{
    public delegate IPublicationRepo GetPublicationRepo();
}
