/*
 * Describes one menu by an identifier, localized name and help texts, an icon and an ordered list
 * of child entries; since it is itself a MenuEntry, a menu can hold submenus. The static factories
 * build the fixed root menus with empty texts, and the hash data covers every field plus each
 * entry in list order.
 */
using System.Collections;
using System.Collections.Generic;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.Application.UserInteraction;

namespace PrireLin.DataTypes
{
/// <summary>
/// describes a menu
/// </summary>
[System.Serializable]
public class MenuDescriptor : MenuEntry, System.ICloneable
{
	public readonly LocalizedString Name;
	public readonly LocalizedString Help;

	public readonly string Identifier;

	public static MenuDescriptor CreateStandaloneMainMenuDescriptor()
	{
		return new MenuDescriptor("Standalone", LocalizedString.Empty, LocalizedString.Empty);
	}

	public static MenuDescriptor CreateStandaloneToolbarDescriptor()
	{
		return new MenuDescriptor("StandaloneToolbar", LocalizedString.Empty, LocalizedString.Empty);
	}

	public static MenuDescriptor CreateFdtRootMenuDescriptor()
	{
		return new MenuDescriptor("FDTRootMenu", LocalizedString.Empty, LocalizedString.Empty);
	}

	/// <summary>
	/// Order of this list is the menu order; Entries and AddEntry are its only access paths.
	/// </summary>
	private readonly List<MenuEntry> _menuEntries = new List<MenuEntry>();
	public readonly LocalizedImage Icon = LocalizedImage.Empty;
	/// <summary>
	/// Leaves Identifier, Name and Help null; Icon stays Empty.
	/// </summary>
	public MenuDescriptor() {}

	public MenuDescriptor(string identifier,LocalizedString name, LocalizedString help)
	{
		Identifier = identifier;
		Name = name;
		Help = help;
	}

	public MenuDescriptor(string identifier,LocalizedString name, LocalizedString help,LocalizedImage icon)
	{
		Identifier = identifier;
		Name = name;
		Help = help;
		Icon = icon;
	}

	public MenuEntry[] Entries
	{
		get
		{
			// Returns a fresh array, so changing it does not change the menu.
			return _menuEntries.ToArray();
		}
		set
		{
			// Clearing comes first, so a null value leaves the menu empty before AddRange throws.
			_menuEntries.Clear();
			_menuEntries.AddRange(value);
		}
	}

	public void AddEntry(MenuEntry entry)
	{
		_menuEntries.Add(entry);
	}

	protected override void OnGetHashData(ArrayList customHashFields)
	{
		customHashFields.Add(Name);
		customHashFields.Add(Help);
		customHashFields.Add(Identifier);
		customHashFields.Add(Icon);
		customHashFields.AddRange(Entries);
	}

	public object Clone()
	{
		// Shallow copy: the clone shares this list, so AddEntry on either changes both.
		return MemberwiseClone();
	}
}
}
