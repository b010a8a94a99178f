// The framework's second names, as 052 declares them (BrinoLinValue.cs, BrinoLinException.cs): every
// assembly that uses the names BrinoLinValue/BrinoLinException carries these aliases.
global using BrinoLinValue = BrinoLin.BasicDataTypes.CoDIAValue;
global using BrinoLinException = BrinoLin.Infrastructure.Exceptions.CoDIAException;
// The service contracts are written as DataAccessService.X and BaseSubscriptionService.X next to a
// using of BrinoLin.Services.Application.DataAccess; a using does not open the nested namespaces.
global using DataAccessService = BrinoLin.Services.Application.DataAccess.DataAccessService;
global using BaseSubscriptionService = BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
