/*
 * Routes a ray select on a kitchen object's collider into the affordance menu's shared order
 * state. Awake resolves the pointable and the kitchen object the collider belongs to, and OnEnable
 * and OnDisable subscribe and unsubscribe HandlePointerEventRaised once Start has run. The order
 * state it reads and changes (currentOrder, orderParts, partsNeededForCurrentOrder) lives on the
 * AffordanceMenu found by name, so all handlers share it. A select either adds the object as a
 * part, completing the order when the last part arrives, or resets the menu and calls the add of
 * each menuButtons row whose test the object passes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Oculus.Interaction
{
    // Added by the loaders to every collider of a kitchen object: selecting the collider with the ray
    // either gives the object as the next part of the order under way, or opens the affordance menu for it.
    public class AffordanceEventHandler : MonoBehaviour
    {
        /// <summary>
        /// Serialized as a MonoBehaviour and cast to IPointable in Awake; one that does not
        /// implement IPointable leaves Pointable null, and the handler never subscribes.
        /// </summary>
        [SerializeField, Interface(typeof(IPointable))]
        public MonoBehaviour _pointable;

        // The kitchen object this collider belongs to
        public GameObject parentObj;

        private IPointable Pointable;

        /// <summary>
        /// Guards OnEnable and OnDisable: Unity runs the first OnEnable before Start, and that call
        /// subscribes nothing.
        /// </summary>
        protected bool _started = false;

        // Which menu button an object gets: the button's first step starts from a role the object's tags fit
        private static readonly List<(Func<GameObject, TagProvider, bool> fits, Action<AffordanceMenu, string> add)> menuButtons = new List<(Func<GameObject, TagProvider, bool>, Action<AffordanceMenu, string>)>
        {
            ((o, tp) => tp.graspable, (m, n) => m.addFetchToMenu(n)),
            ((o, tp) => tp.consumable, (m, n) => m.addSubstituteToMenu(n)),
            ((o, tp) => IsContainer(tp), (m, n) => m.addTransferToMenu(n)),
            ((o, tp) => IsContainer(tp), (m, n) => m.addTransferReverseToMenu(n)),
            ((o, tp) => IsContainer(tp), (m, n) => m.addMixToMenu(n)),
            ((o, tp) => tp.canMix, (m, n) => m.addMixReverseToMenu(n)),
            ((o, tp) => IsContainer(tp), (m, n) => m.addSprinkleToMenu(n)),
            ((o, tp) => tp.canSprinkle, (m, n) => m.addSprinkleReverseToMenu(n)),
            ((o, tp) => IsContainer(tp), (m, n) => m.addLineToMenu(n)),
            ((o, tp) => tp.canLine, (m, n) => m.addLineReverseToMenu(n)),
            ((o, tp) => IsContainer(tp), (m, n) => m.addShapeToMenu(n)),
            ((o, tp) => IsContainer(tp), (m, n) => m.addShapeReverseToMenu(n)),
            ((o, tp) => tp.canPortion, (m, n) => m.addPortionToMenu(n)),
            ((o, tp) => IsContainer(tp), (m, n) => m.addPortionReverseToMenu(n)),
            ((o, tp) => IsContainer(tp) && tp.canBake, (m, n) => m.addBakeContainerToMenu(n)),
            ((o, tp) => Fits("Oven", tp), (m, n) => m.addBakeOvenToMenu(n)),
            ((o, tp) => Fits("Target", tp), (m, n) => m.addBakeTargetToMenu(n)),
            ((o, tp) => IsContainer(tp) && tp.canBake, (m, n) => m.addFryContainerToMenu(n)),
            ((o, tp) => Fits("Stove", tp), (m, n) => m.addFryStoveToMenu(n)),
            ((o, tp) => Fits("Target", tp), (m, n) => m.addFryTargetToMenu(n)),
            ((o, tp) => IsContainer(tp), (m, n) => m.addBeatToMenu(n)),
            ((o, tp) => tp.canMix, (m, n) => m.addBeatReverseToMenu(n)),
            ((o, tp) => tp.canContain, (m, n) => m.addBringToTemperatureToMenu(n)),
            ((o, tp) => tp.coverable, (m, n) => m.addCoverToMenu(n)),
            ((o, tp) => tp.canCover, (m, n) => m.addCoverReverseToMenu(n)),
            ((o, tp) => tp.cuttable, (m, n) => m.addCutToMenu(n)),
            ((o, tp) => tp.canCut, (m, n) => m.addCutReverseToMenu(n)),
            ((o, tp) => tp.flattenable, (m, n) => m.addFlattenToMenu(n)),
            ((o, tp) => tp.canFlatten, (m, n) => m.addFlattenReverseToMenu(n)),
            ((o, tp) => tp.canContain, (m, n) => m.addFlourToMenu(n)),
            ((o, tp) => o.name == "flourBag", (m, n) => m.addFlourReverseToMenu(n)),
            ((o, tp) => tp.canContain, (m, n) => m.addGreaseToMenu(n)),
            ((o, tp) => tp.pourable && (o.name.Contains("butter") || o.name.Contains("oil")), (m, n) => m.addGreaseReverseToMenu(n)),
            ((o, tp) => tp.grindable && tp.canContain, (m, n) => m.addGrindToMenu(n)),
            ((o, tp) => tp.canGrind, (m, n) => m.addGrindReverseToMenu(n)),
            ((o, tp) => tp.mashable && tp.canContain, (m, n) => m.addMashToMenu(n)),
            ((o, tp) => tp.canMash, (m, n) => m.addMashReverseToMenu(n)),
            ((o, tp) => IsContainer(tp), (m, n) => m.addMeltToMenu(n)),
            ((o, tp) => tp.canBake, (m, n) => m.addMeltReverseToMenu(n)),
            ((o, tp) => IsContainer(tp), (m, n) => m.addMingleToMenu(n)),
            ((o, tp) => tp.canMix, (m, n) => m.addMingleReverseToMenu(n)),
            ((o, tp) => tp.peelable, (m, n) => m.addPeelToMenu(n)),
            ((o, tp) => tp.canPeel, (m, n) => m.addPeelReverseToMenu(n)),
            ((o, tp) => Fits("Oven", tp), (m, n) => m.addPreheatOvenToMenu(n)),
            ((o, tp) => tp.canContain && tp.temperatureUpdateable, (m, n) => m.addRefrigerateToMenu(n)),
            ((o, tp) => tp.canRefrigerate, (m, n) => m.addRefrigerateReverseToMenu(n)),
            ((o, tp) => tp.seedable, (m, n) => m.addSeedToMenu(n)),
            ((o, tp) => tp.canSeed, (m, n) => m.addSeedReverseToMenu(n)),
            ((o, tp) => tp.coverable, (m, n) => m.addUncoverToMenu(n)),
            ((o, tp) => o.name == "sink", (m, n) => m.addWashToMenu(n)),
        };

        /// <summary>
        /// Something that can hold and be grasped; an object that holds but cannot be grasped falls
        /// to the default role test in Fits instead.
        /// </summary>
        private static bool IsContainer(TagProvider tp)
        {
            return tp.canContain && tp.graspable;
        }

        // The roles of a bake (Container, Oven, Target) or fry (Container, Stove, Target) order
        public static bool Fits(string role, TagProvider tp)
        {
            // Roles overlap: an object with canBake that is not graspable fits both Oven and
            // Stove, and any role name besides Container, Oven and Stove, Target included, gets
            // the default test.
            switch (role)
            {
                case "Container": return IsContainer(tp);
                case "Oven": return tp.canBake && !tp.graspable;
                case "Stove": return (tp.canFry || tp.canBake) && !tp.graspable;
                default: return tp.canContain && !tp.graspable;
            }
        }

        protected virtual void Awake()
        {
            Pointable = _pointable as IPointable;
            // The kitchen object is the nearest TagProvider on this object or its ancestors;
            // without one, the hierarchy's root stands in.
            TagProvider kitchenObject = GetComponentInParent<TagProvider>();
            parentObj = kitchenObject != null ? kitchenObject.gameObject : transform.root.gameObject;
        }

        protected virtual void Start()
        {
            this.BeginStart(ref _started);
            this.EndStart(ref _started);
        }

        protected virtual void OnEnable()
        {
            if (_started && Pointable != null)
            {
                Pointable.WhenPointerEventRaised += HandlePointerEventRaised;
            }
        }

        protected virtual void OnDisable()
        {
            if (_started && Pointable != null)
            {
                Pointable.WhenPointerEventRaised -= HandlePointerEventRaised;
            }
        }

        private void HandlePointerEventRaised(PointerEvent evt)
        {
            // Only a select acts; hovers and other pointer events are ignored.
            if (evt.Type != PointerEventType.Select)
            {
                return;
            }

            // GameObject.Find needs AffordanceMenuHolder active, while transform.Find also reaches
            // the menu when it is hidden; a missing holder throws NullReferenceException.
            GameObject affordanceMenuObject = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject;
            AffordanceMenu menu = affordanceMenuObject.GetComponent<AffordanceMenu>();

            // A select adds a part only while the menu is shown, an order is chosen and parts are
            // still missing; otherwise it reopens the menu for this object, which resets it.
            if (affordanceMenuObject.activeSelf && menu.currentOrder != "" && menu.orderParts.Count < menu.partsNeededForCurrentOrder)
            {
                addOrderPart(menu);
            }
            else
            {
                openMenu(affordanceMenuObject, menu);
            }
        }

        private void addOrderPart(AffordanceMenu menu)
        {
            TagProvider tp = parentObj.GetComponent<TagProvider>();
            string[] roles = null;
            // Bake and fry orders also record the role this part plays; other orders only get the
            // part's name.
            if (menu.currentOrder.StartsWith("bake"))
            {
                roles = new[] { "Oven", "Container", "Target" };
            }
            else if (menu.currentOrder.StartsWith("fry"))
            {
                roles = new[] { "Stove", "Container", "Target" };
            }

            if (roles != null)
            {
                List<string> remaining = new List<string>();
                foreach (string role in roles)
                {
                    if (!menu.currentOrder.Contains(role))
                    {
                        remaining.Add(role);
                    }
                }
                // Appends the first missing role the object fits, else the first missing one: with
                // currentOrder "bakeOven", remaining is [Container, Target], a graspable object
                // that can contain fits Container and the order becomes "bakeOvenContainer"; an
                // object fitting neither also gets Container.
                menu.currentOrder += remaining.Find(role => Fits(role, tp)) ?? remaining[0];
            }

            // The part is named by its kitchen object; orderPartsGiven is counted alongside the
            // list.
            menu.orderParts.Add(parentObj.name);
            menu.orderPartsGiven += 1;
            Debug.Log("Order " + menu.currentOrder + ": part " + menu.orderParts.Count + " of " + menu.partsNeededForCurrentOrder + " is " + parentObj.name);

            // A wash order turns ray clicks back on and moves each WashButton among the current
            // buttons to its second step once two parts are in.
            if (menu.currentOrder == "wash" && menu.orderParts.Count == 2)
            {
                menu.reactivateRaycastClick();
                foreach (GameObject button in menu.currentButtons)
                {
                    WashButton washButton = button.GetComponent<WashButton>();
                    if (washButton != null)
                    {
                        washButton.washSecondStep();
                    }
                }
            }

            // The equality check fires once, on the part that fills the order.
            if (menu.orderParts.Count == menu.partsNeededForCurrentOrder)
            {
                menu.completeCurrentOrder();
            }
        }

        private void openMenu(GameObject affordanceMenuObject, AffordanceMenu menu)
        {
            // parentObj must carry a TagProvider here; with the root fallback and none on it, the
            // first fits call reads a null tp and throws.
            TagProvider tp = parentObj.GetComponent<TagProvider>();
            affordanceMenuObject.SetActive(true);
            menu.resetMenu();
            GameObject.Find("New Affordance UI Manager").GetComponent<NewUIManager>().CloseUI();
            Debug.Log("Affordance menu opened for " + parentObj.name);

            // Every row is tested on its own, in table order, so one object can match many rows: a
            // graspable object that can contain matches all IsContainer rows, and one named
            // flourBag gets FlourReverse whatever its tags.
            foreach (var menuButton in menuButtons)
            {
                if (menuButton.fits(parentObj, tp))
                {
                    menuButton.add(menu, parentObj.name);
                }
            }
        }
    }
}
