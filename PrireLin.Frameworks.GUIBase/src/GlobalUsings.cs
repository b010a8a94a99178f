// The service contracts and tooltip templates are written as DataAccessService.X, BaseSubscriptionService.X and
// AdvancedTooltip.X next to a using of their parent namespace; a using does not open the nested namespaces.
global using DataAccessService = BrinoLin.Services.Application.DataAccess.DataAccessService;
global using BaseSubscriptionService = BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
global using AdvancedTooltip = PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
