/*
 * Builds a fixed, in-memory catalogue that pairs chart object types from the Dundas web charting
 * library with named groups of member entries for SmartTag panels. CreateDescriptors is the one
 * place where the catalogue is assembled. It nests MemberEntry objects inside MemberGroup objects,
 * places those inside one ChartObjectDescriptor per chart type, and returns the descriptors as a
 * new list. The three classes only hold data: each constructor copies its params array into its
 * own list, so entries keep the order in which they are given. MemberEntry overloads chain into
 * one another, so each fills in only the fields its arguments supply and leaves the rest at their
 * field defaults.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;

namespace ChartCommands
{
    /// <summary>
    /// Class contains information about chart related objects which can be accessed using SmartTags
    /// </summary>
    internal class ChartObjectDescriptor
    {
        /// <summary>
        /// Chart object type
        /// </summary>
        internal Type ChartObjectType;

        /// <summary>
        /// List of sub-items for object
        /// </summary>
        internal List<MemberGroup> Groups = new List<MemberGroup>();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="chartObjectType">Chart Object Type. It deffines the type of an object which can be accessed throw SmartTags.</param>
        /// <param name="items">Array of groups of items for object. Each group will contain actions which allow to set property or modify the chart.</param>
        internal ChartObjectDescriptor(System.Type chartObjectType, params MemberGroup[] items)
        {
            // The type is stored as given, with no null check or other validation.
            this.ChartObjectType = chartObjectType;
            // Copies the groups into the list made by the field initializer instead of keeping the
            // array. Later writes to the caller's array therefore do not reach Groups, though the
            // MemberGroup objects themselves are shared by reference. An empty params call leaves
            // Groups empty, and an explicit null array makes the foreach throw a
            // NullReferenceException.
            foreach (MemberGroup it in items)
            {
                // Add keeps the argument order and allows duplicates, so a group passed twice
                // appears twice in Groups.
                this.Groups.Add(it);
            }
        }

        /// <summary>
        /// Returns a new list on every call, built from scratch with new descriptor, group and
        /// entry objects, so one caller can change its result without touching another's. The cost
        /// is that every label goes through StringDecoder.Decode again on each call. The list holds
        /// seven descriptors in fixed order: Chart, Legend, Title, ChartArea, Series, Axis and
        /// Annotation. Each entry's constructor overload is chosen by its arguments: one string
        /// sets only the member name, a trailing bool sets the action-list flag, and a third string
        /// sets the target property name.
        /// </summary>
        internal static List<ChartObjectDescriptor> CreateDescriptors()
        {
            //****************************************************
            //*** Define SmartTag items for each Chart object ****
            //****************************************************

            List<ChartObjectDescriptor> descriptors = new List<ChartObjectDescriptor>();

            //Chart
            descriptors.Add(new ChartObjectDescriptor(typeof(Dundas.Charting.WebControl.Chart),
                new MemberGroup[] {	new MemberGroup(StringDecoder.Decode("ᒪᓙᓙᓎᓊᓛᓊᓗᓌᓎᒚ"),
                                new MemberEntry[] {	new MemberEntry(StringDecoder.Decode("ᒹᓊᓕᓎᓝᓝᓎ")),
					                        new MemberEntry(StringDecoder.Decode("ᒼᓔᓒᓗᒼᓝᓢᓕᓎ"), StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒉᒼᓝᓢᓕᓎ"), StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒼᓔᓒᓗ")),
                                            new MemberEntry(StringDecoder.Decode("ᒯᓛᓊᓖᓎᒫᓊᓌᓔᒬᓘᓕᓘᓛ"), StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒉᒬᓘᓕᓘᓛ"), StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒼᓔᓒᓗ"))
                                        }),
                                new MemberGroup(StringDecoder.Decode("ᒬᓑᓊᓛᓝ"),
                                        new MemberEntry[] {  new MemberEntry(StringDecoder.Decode("ᒬᓑᓊᓛᓝᒪᓍᓍᒪᓛᓎᓊ"), StringDecoder.Decode("ᒪᓍᓍᒉᒬᓑᓊᓛᓝᒉᒪᓛᓎᓊᒗᒗᒗ"), true),
                                                    new MemberEntry(StringDecoder.Decode("ᒬᓑᓊᓛᓝᒽᓢᓙᓎ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒲᓖᓊᓐᓎᒽᓢᓙᓎ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒪᓗᓒᓖᓊᓝᓒᓘᓗᒽᓑᓎᓖᓎ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒽᓒᓝᓕᓎ"), true),
                                                    new MemberEntry(StringDecoder.Decode("ᒽᓒᓝᓕᓎᒹᓕᓊᓌᓎᓖᓎᓗᓝ"), true),
                                                    new MemberEntry(StringDecoder.Decode("ᒼᓑᓘᓠᒵᓎᓐᓎᓗᓍ"), true),
                                                    new MemberEntry(StringDecoder.Decode("ᒵᓎᓐᓎᓗᓍᒹᓕᓊᓌᓎᓖᓎᓗᓝ"), true)
                                                }),
                                new MemberGroup(StringDecoder.Decode("ᒪᓙᓙᓎᓊᓛᓊᓗᓌᓎ"),
                                        new MemberEntry[] {  new MemberEntry(StringDecoder.Decode("ᒫᓊᓌᓔᒬᓘᓕᓘᓛ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒫᓊᓌᓔᒰᓛᓊᓍᓒᓎᓗᓝᒮᓗᓍᒬᓘᓕᓘᓛ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒫᓊᓌᓔᒰᓛᓊᓍᓒᓎᓗᓝᒽᓢᓙᓎ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒵᓒᓗᓎᒬᓘᓕᓘᓛ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒵᓒᓗᓎᓀᓒᓍᓝᓑ"))
                                                })
                }));

            //Legend
            descriptors.Add(new ChartObjectDescriptor(typeof(Dundas.Charting.WebControl.Legend),
                new MemberGroup[] {  new MemberGroup(StringDecoder.Decode("ᒵᓎᓐᓎᓗᓍ"),
                                new MemberEntry[] {	new MemberEntry(StringDecoder.Decode("ᒵᓎᓐᓎᓗᓍᒼᓝᓢᓕᓎ")),
                                            new MemberEntry(StringDecoder.Decode("ᒪᓞᓝᓘᒯᓒᓝᒽᓎᓡᓝ")),
                                            new MemberEntry(StringDecoder.Decode("ᒮᓚᓞᓊᓕᓕᓢᒼᓙᓊᓌᓎᓍᒲᓝᓎᓖᓜ")) 
                                        }),
                                new MemberGroup(StringDecoder.Decode("ᒭᓘᓌᓔᓒᓗᓐ"),
                                        new MemberEntry[] {  new MemberEntry(StringDecoder.Decode("ᒭᓘᓌᓔᓒᓗᓐ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒪᓕᓒᓐᓗᓖᓎᓗᓝ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒭᓘᓌᓔᒽᓘᒬᓑᓊᓛᓝᒪᓛᓎᓊ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒭᓘᓌᓔᒲᓗᓜᓒᓍᓎᒬᓑᓊᓛᓝᒪᓛᓎᓊ"))
                                                }),
                                new MemberGroup(StringDecoder.Decode("ᒪᓙᓙᓎᓊᓛᓊᓗᓌᓎ"),
                                        new MemberEntry[] {  new MemberEntry(StringDecoder.Decode("ᒯᓘᓗᓝᒬᓘᓕᓘᓛ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒫᓊᓌᓔᒬᓘᓕᓘᓛ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒫᓊᓌᓔᒰᓛᓊᓍᓒᓎᓗᓝᒮᓗᓍᒬᓘᓕᓘᓛ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒫᓊᓌᓔᒰᓛᓊᓍᓒᓎᓗᓝᒽᓢᓙᓎ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒬᓘᓕᓘᓛ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᓀᓒᓍᓝᓑ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒼᓑᓊᓍᓘᓠᒸᓏᓏᓜᓎᓝ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒯᓘᓗᓝ"))
                                                })
                }));

            //Title
            descriptors.Add(new ChartObjectDescriptor(typeof(Dundas.Charting.WebControl.Title),
                new MemberGroup[] {  new MemberGroup(StringDecoder.Decode("ᒽᓒᓝᓕᓎ"),
                                new MemberEntry[] {	new MemberEntry(StringDecoder.Decode("ᒽᓎᓡᓝ")),
                                            new MemberEntry(StringDecoder.Decode("ᒼᓝᓢᓕᓎ")) 
                                        }),
                                new MemberGroup(StringDecoder.Decode("ᒭᓘᓌᓔᓒᓗᓐ"),
                                        new MemberEntry[] {  new MemberEntry(StringDecoder.Decode("ᒭᓘᓌᓔᓒᓗᓐ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒪᓕᓒᓐᓗᓖᓎᓗᓝ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒭᓘᓌᓔᒽᓘᒬᓑᓊᓛᓝᒪᓛᓎᓊ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒭᓘᓌᓔᒲᓗᓜᓒᓍᓎᒬᓑᓊᓛᓝᒪᓛᓎᓊ"))
                                                }),
                                new MemberGroup(StringDecoder.Decode("ᒪᓙᓙᓎᓊᓛᓊᓗᓌᓎ"),
                                        new MemberEntry[] {  new MemberEntry(StringDecoder.Decode("ᒬᓘᓕᓘᓛ"), StringDecoder.Decode("ᒯᓘᓗᓝᒉᒬᓘᓕᓘᓛ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒫᓊᓌᓔᒬᓘᓕᓘᓛ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒫᓊᓌᓔᒰᓛᓊᓍᓒᓎᓗᓝᒮᓗᓍᒬᓘᓕᓘᓛ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒫᓊᓌᓔᒰᓛᓊᓍᓒᓎᓗᓝᒽᓢᓙᓎ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒬᓘᓕᓘᓛ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᓀᓒᓍᓝᓑ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒼᓑᓊᓍᓘᓠᒸᓏᓏᓜᓎᓝ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒯᓘᓗᓝ"))
                                                })
                }));

            //ChartArea
            descriptors.Add(new ChartObjectDescriptor(typeof(Dundas.Charting.WebControl.ChartArea),
                new MemberGroup[] {  new MemberGroup(StringDecoder.Decode("ᒬᓑᓊᓛᓝᒉᒪᓛᓎᓊ"),
                                new MemberEntry[] {	new MemberEntry(StringDecoder.Decode("ᒬᓑᓊᓛᓝᒭᓎᓕᓎᓝᓎᒪᓛᓎᓊ"), StringDecoder.Decode("ᒭᓎᓕᓎᓝᓎᒉᒬᓑᓊᓛᓝᒉᒪᓛᓎᓊᒗᒗᒗ"), true),
                                            new MemberEntry(StringDecoder.Decode("ᒬᓑᓊᓛᓝᒪᓛᓎᓊᒪᓍᓍᒼᓎᓛᓒᓎᓜ"), StringDecoder.Decode("ᒪᓍᓍᒉᒷᓎᓠᒉᒼᓎᓛᓒᓎᓜᒗᒗᒗ"), true),
                                            new MemberEntry(StringDecoder.Decode("ᒪᓛᓎᓊᒼᓖᓊᓛᓝᒵᓊᓋᓎᓕᓜ"), true)
                                        }),
                                new MemberGroup(StringDecoder.Decode("ᒪᓕᓒᓐᓗᓖᓎᓗᓝ"),
                                        new MemberEntry[] {  new MemberEntry(StringDecoder.Decode("ᒪᓕᓒᓐᓗᒸᓛᓒᓎᓗᓝᓊᓝᓒᓘᓗ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒪᓕᓒᓐᓗᒽᓢᓙᓎ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒪᓕᓒᓐᓗᓀᓒᓝᓑᒬᓑᓊᓛᓝᒪᓛᓎᓊ"))
                                                }),
                                new MemberGroup(StringDecoder.Decode("ᒬᓑᓊᓛᓝᒉᒜᒭ"),
                                        new MemberEntry[] {  new MemberEntry(StringDecoder.Decode("ᒮᓗᓊᓋᓕᓎᒜᒭ"), StringDecoder.Decode("ᒮᓗᓊᓋᓕᓎᒉᒜᒭ"), StringDecoder.Decode("ᒪᓛᓎᓊᒜᒭᒼᓝᓢᓕᓎ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒬᓕᓞᓜᓝᓎᓛᓎᓍ"), StringDecoder.Decode("ᒬᓕᓞᓜᓝᓎᓛᓎᓍ"), StringDecoder.Decode("ᒪᓛᓎᓊᒜᒭᒼᓝᓢᓕᓎ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒻᓒᓐᓑᓝᒪᓗᓐᓕᓎᒪᓡᓎᓜ"), StringDecoder.Decode("ᒻᓒᓐᓑᓝᒉᒪᓗᓐᓕᓎᒉᒪᓡᓎᓜ"), StringDecoder.Decode("ᒪᓛᓎᓊᒜᒭᒼᓝᓢᓕᓎ"))
                                                }),
                                new MemberGroup(StringDecoder.Decode("ᒪᓙᓙᓎᓊᓛᓊᓗᓌᓎ"),
                                        new MemberEntry[] {  new MemberEntry(StringDecoder.Decode("ᒫᓊᓌᓔᒬᓘᓕᓘᓛ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒫᓊᓌᓔᒰᓛᓊᓍᓒᓎᓗᓝᒮᓗᓍᒬᓘᓕᓘᓛ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒫᓊᓌᓔᒰᓛᓊᓍᓒᓎᓗᓝᒽᓢᓙᓎ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒬᓘᓕᓘᓛ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᓀᓒᓍᓝᓑ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒼᓑᓊᓍᓘᓠᒸᓏᓏᓜᓎᓝ"))
                                                })
                }));

            //Series
            descriptors.Add(new ChartObjectDescriptor(typeof(Dundas.Charting.WebControl.Series),
                new MemberGroup[] {  new MemberGroup(StringDecoder.Decode("ᒼᓎᓛᓒᓎᓜ"),
                                new MemberEntry[] {	new MemberEntry(StringDecoder.Decode("ᒼᓎᓛᓒᓎᓜᒭᓎᓕᓎᓝᓎᒼᓎᓛᓒᓎᓜ"), StringDecoder.Decode("ᒭᓎᓕᓎᓝᓎᒉᒼᓎᓛᓒᓎᓜᒗᒗᒗ"), true),
                                            new MemberEntry(StringDecoder.Decode("ᒽᓢᓙᓎ")),
                                            new MemberEntry(StringDecoder.Decode("ᒬᓑᓊᓛᓝᒪᓛᓎᓊ")),
                                            new MemberEntry(StringDecoder.Decode("ᒿᓊᓕᓞᓎᒶᓎᓖᓋᓎᓛᓁ")),
                                            new MemberEntry(StringDecoder.Decode("ᒿᓊᓕᓞᓎᒶᓎᓖᓋᓎᓛᓜᓂ"))
                                        }),
                                new MemberGroup(StringDecoder.Decode("ᒵᓊᓋᓎᓕᓜ"),
                                        new MemberEntry[] {  new MemberEntry(StringDecoder.Decode("ᒽᓘᓘᓕᒽᓒᓙ"), StringDecoder.Decode("ᒽᓘᓘᓕᓝᓒᓙ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒼᓑᓘᓠᒵᓊᓋᓎᓕᒪᓜᒿᓊᓕᓞᓎ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒵᓊᓋᓎᓕᒯᓘᓛᓖᓊᓝ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒯᓘᓗᓝᒬᓘᓕᓘᓛ"), StringDecoder.Decode("ᒯᓘᓗᓝᒉᒬᓘᓕᓘᓛ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒯᓘᓗᓝ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒮᓗᓊᓋᓕᓎᓍ"), StringDecoder.Decode("ᒼᓖᓊᓛᓝᒵᓊᓋᓎᓕᓜ"), StringDecoder.Decode("ᒼᓖᓊᓛᓝᒵᓊᓋᓎᓕᓜ"))
                                                }),
                                new MemberGroup(StringDecoder.Decode("ᒶᓊᓛᓔᓎᓛᓜ"),
                                        new MemberEntry[] {  new MemberEntry(StringDecoder.Decode("ᒶᓊᓛᓔᓎᓛᒼᓝᓢᓕᓎ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒶᓊᓛᓔᓎᓛᒬᓘᓕᓘᓛ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒶᓊᓛᓔᓎᓛᒼᓒᓣᓎ"))
                                                }),
                                new MemberGroup(StringDecoder.Decode("ᒪᓙᓙᓎᓊᓛᓊᓗᓌᓎ"),
                                        new MemberEntry[] {  new MemberEntry(StringDecoder.Decode("ᒬᓘᓕᓘᓛ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒫᓊᓌᓔᒰᓛᓊᓍᓒᓎᓗᓝᒮᓗᓍᒬᓘᓕᓘᓛ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒫᓊᓌᓔᒰᓛᓊᓍᓒᓎᓗᓝᒽᓢᓙᓎ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒬᓘᓕᓘᓛ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᓀᓒᓍᓝᓑ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒼᓑᓊᓍᓘᓠᒸᓏᓏᓜᓎᓝ"))
                                                })
                }));

            //Axis
            descriptors.Add(new ChartObjectDescriptor(typeof(Dundas.Charting.WebControl.Axis),
                new MemberGroup[] {  new MemberGroup(StringDecoder.Decode("ᒪᓡᓒᓜ"),
                                new MemberEntry[] {	new MemberEntry(StringDecoder.Decode("ᒯᓘᓛᓖᓊᓝ"), StringDecoder.Decode("ᒵᓊᓋᓎᓕᒉᒯᓘᓛᓖᓊᓝ"), StringDecoder.Decode("ᒵᓊᓋᓎᓕᒼᓝᓢᓕᓎ")),
                                            new MemberEntry(StringDecoder.Decode("ᒼᓑᓘᓠᒮᓗᓍᒵᓊᓋᓎᓕᓜ"), string.Empty, StringDecoder.Decode("ᒵᓊᓋᓎᓕᒼᓝᓢᓕᓎ")),
                                            new MemberEntry(StringDecoder.Decode("ᒮᓗᓊᓋᓕᓎᓍ"), StringDecoder.Decode("ᒮᓗᓊᓋᓕᓎᒉᒶᓊᓓᓘᓛᒉᒰᓛᓒᓍ"), StringDecoder.Decode("ᒶᓊᓓᓘᓛᒰᓛᓒᓍ")),
                                            new MemberEntry(StringDecoder.Decode("ᒽᓒᓌᓔᒶᓊᓛᓔᓜᒮᓗᓊᓋᓕᓎᓍ"), StringDecoder.Decode("ᒮᓗᓊᓋᓕᓎᒉᒶᓊᓓᓘᓛᒉᒽᓒᓌᓔᒉᒶᓊᓛᓔ"), true)
                                        }),
                                new MemberGroup(StringDecoder.Decode("ᒪᓡᓒᓜᒉᒿᓒᓎᓠ"),
                                        new MemberEntry[] {  new MemberEntry(StringDecoder.Decode("ᒵᓘᓐᓊᓛᓒᓝᓑᓖᓒᓌ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒻᓎᓟᓎᓛᓜᓎ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒼᓝᓊᓛᓝᒯᓛᓘᓖᓃᓎᓛᓘ"))
                                                }),
                                new MemberGroup(StringDecoder.Decode("ᒪᓙᓙᓎᓊᓛᓊᓗᓌᓎ"),
                                        new MemberEntry[] {  new MemberEntry(StringDecoder.Decode("ᒵᓒᓗᓎᒬᓘᓕᓘᓛ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒵᓒᓗᓎᓀᓒᓍᓝᓑ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒲᓗᓝᓎᓛᓕᓊᓌᓎᓍ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒲᓗᓝᓎᓛᓕᓊᓌᓎᓍᒬᓘᓕᓘᓛ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒯᓘᓗᓝᒬᓘᓕᓘᓛ"), StringDecoder.Decode("ᒯᓘᓗᓝᒉᒬᓘᓕᓘᓛ"), StringDecoder.Decode("ᒵᓊᓋᓎᓕᒼᓝᓢᓕᓎ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒯᓘᓗᓝ"), string.Empty, StringDecoder.Decode("ᒵᓊᓋᓎᓕᒼᓝᓢᓕᓎ"))
                                                })
                }));

            //Annotation
            descriptors.Add(new ChartObjectDescriptor(typeof(Dundas.Charting.WebControl.Annotation),
                new MemberGroup[] {  new MemberGroup(StringDecoder.Decode("ᒪᓗᓗᓘᓝᓊᓝᓒᓘᓗ"),
                                new MemberEntry[] {	new MemberEntry(StringDecoder.Decode("ᒽᓎᓡᓝ")),
                                            new MemberEntry(StringDecoder.Decode("ᒪᓕᓒᓐᓗᓖᓎᓗᓝ")),
                                            new MemberEntry(StringDecoder.Decode("ᒼᓝᓊᓛᓝᒬᓊᓙ")),
                                            new MemberEntry(StringDecoder.Decode("ᒮᓗᓍᒬᓊᓙ"))
                                        }),
                                new MemberGroup(StringDecoder.Decode("ᒪᓙᓙᓎᓊᓛᓊᓗᓌᓎ"),
                                        new MemberEntry[] {  new MemberEntry(StringDecoder.Decode("ᒫᓊᓌᓔᒬᓘᓕᓘᓛ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒫᓊᓌᓔᒰᓛᓊᓍᓒᓎᓗᓝᒮᓗᓍᒬᓘᓕᓘᓛ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒫᓊᓌᓔᒰᓛᓊᓍᓒᓎᓗᓝᒽᓢᓙᓎ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒬᓘᓕᓘᓛ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᓀᓒᓍᓝᓑ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒵᓒᓗᓎᒬᓘᓕᓘᓛ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒵᓒᓗᓎᓀᓒᓍᓝᓑ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒼᓑᓊᓍᓘᓠᒸᓏᓏᓜᓎᓝ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒯᓘᓗᓝᒬᓘᓕᓘᓛ")),
                                                    new MemberEntry(StringDecoder.Decode("ᒯᓘᓗᓝ"))
                                                })
                }));

            // The group count is three for Chart, Legend, Title and Axis, four for ChartArea and
            // Series, and two for Annotation. Nothing here checks that a listed member name exists
            // on the descriptor's type.
            return descriptors;
        }
    }

    /// <summary>
    /// Class describes GROUP of property items
    /// </summary>
    internal class MemberGroup
    {
        /// <summary>
        /// Group name.
        /// Will be used to find members.
        /// </summary>
        internal string GroupName = string.Empty;

        /// <summary>
        /// List of properties and methods
        /// </summary>
        internal List<MemberEntry> Members = new List<MemberEntry>();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="groupName">Group name</param>
        /// <param name="items">List of properties and methods</param>
        internal MemberGroup(string groupName, params MemberEntry[] items)
        {
            // There is no null check, so a null name is stored as is and replaces the default set
            // by the field initializer.
            this.GroupName = groupName;
            // As in ChartObjectDescriptor, entries are copied in order into this instance's own
            // list. An empty call leaves Members empty, and an explicit null array makes the
            // foreach throw.
            foreach (MemberEntry it in items)
            {
                // Duplicates are kept. Because MemberEntry is a class, the same instance can sit
                // in more than one group, and a change made through one group shows in the others.
                this.Members.Add(it);
            }
        }
    }

    /// <summary>
    /// Class describes property item in an object
    /// </summary>
    internal class MemberEntry
    {
        /// <summary>
        /// Member name which is also a property or method name
        /// </summary>
        internal string MemberName = string.Empty;

        /// <summary>
        /// Member text which will appear in the smart tag panel
        /// </summary>
        internal string MemberText = string.Empty;

        /// <summary>
        /// Target property name
        /// </summary>
        internal string TargetPropertyName = string.Empty;

        /// <summary>
        /// Is "Member Text" designed for target property.
        /// </summary>
        internal bool IsActionListTarget = false;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="memberName">Member name</param>
        internal MemberEntry(string memberName)
        {
            // Every other MemberEntry constructor chains into this one, so the member name is
            // always assigned first. Fields that the chosen overload does not set keep their
            // defaults from the field initializers: string.Empty for the texts and false for the
            // flag.
            this.MemberName = memberName;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="memberName">Member name</param>
        /// <param name="actionListIsTarget">Is member text designed for target property</param>
        internal MemberEntry(string memberName, bool actionListIsTarget)
            : this(memberName)
        {
            // The flag is set to true in the body, after the chained constructor has stored the
            // name. MemberText and TargetPropertyName stay at their defaults for this overload.
            this.IsActionListTarget = true;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="memberName">Member name</param>
        /// <param name="memberText">Member text</param>
        /// <param name="actionListIsTarget">Is member text designed for target property</param>
        internal MemberEntry(string memberName, string memberText, bool actionListIsTarget)
            : this(memberName, memberText)
        {
            // The chain runs name, then text, then this flag. An entry built as (name, text, true)
            // therefore ends with both strings set, the flag true, and TargetPropertyName left at
            // its default.
            this.IsActionListTarget = true;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="memberName">Member name</param>
        /// <param name="memberText">Member text</param>
        internal MemberEntry(string memberName, string memberText)
            : this(memberName)
        {
            // Runs right after the name is stored. It is the shared middle step for both
            // three-argument overloads, which then add either the flag or the target property
            // name.
            this.MemberText = memberText;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="memberName">Member name</param>
        /// <param name="memberText">Member text which will appear in the smart tag panel</param>
        /// <param name="targetPropetyName">Target property which will be set</param>
        internal MemberEntry(string memberName, string memberText, string targetPropetyName)
            : this(memberName, memberText)
        {
            // Set last in the chain, after the name and text. No overload sets both the target
            // property name and the action-list flag, so no entry starts out with both; only a
            // direct write to these internal fields after construction could combine them.
            this.TargetPropertyName = targetPropetyName;
        }
    }
}
