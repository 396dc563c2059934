// Stand-in for Adyen's Drop-in (adyen.js of Adyen's Web SDK 5), served by stubs/PaymentGateway: the part that
// helper.js uses. window.AdyenCheckout(configuration) gives the checkout; checkout.create("dropin").mount(selector)
// lists the payment methods of configuration.paymentMethodsResponse, shows the chosen one's fields and a pay
// button, and calls configuration.onSubmit(state, dropin) with state.data as the Drop-in builds it (paymentMethod,
// browserInfo, origin, clientStateDataIndicator; a card's fields in Adyen's unencrypted test form "test_<value>"
// instead of encrypted). dropin.handleAction(action) takes the payment service's next step: "redirect" opens
// action.url; "threeDS2" asks the guest to confirm and calls configuration.onAdditionalDetails(state, dropin) with
// state.data = { details: { threeDSResult }, paymentData }.
(function () {
    "use strict";

    // The fields each payment method asks for: [key in paymentMethod, label, placeholder]
    var felder = {
        scheme: [["encryptedCardNumber", "Kartennummer", "4111 1111 1111 1111"], ["ablauf", "Ablaufdatum", "MM/JJ"],
            ["encryptedSecurityCode", "Prüfnummer (CVC)", "737"], ["holderName", "Name auf der Karte", ""]],
        sepadirectdebit: [["sepa.ownerName", "Kontoinhaber", ""], ["sepa.ibanNumber", "IBAN", "DE89 3704 0044 0532 0130 00"]]
    };

    function element(tag, klasse, text) {
        var e = document.createElement(tag);
        e.className = klasse;
        if (text) {
            e.textContent = text;
        }
        return e;
    }

    function DropIn(konfiguration) {
        this.konfiguration = konfiguration;
    }

    DropIn.prototype.mount = function (selector) {
        var dropin = this, k = this.konfiguration;
        var methoden = (k.paymentMethodsResponse && k.paymentMethodsResponse.paymentMethods) || [];
        this.container = typeof selector === "string" ? document.querySelector(selector) : selector;
        this.container.innerHTML = "";
        var liste = element("ul", "adyen-checkout__payment-methods-list");
        methoden.forEach(function (methode) {
            var eintrag = element("li", "adyen-checkout__payment-method");
            var kopf = element("label", "adyen-checkout__payment-method__header");
            var wahl = element("input", "adyen-checkout__payment-method__radio");
            wahl.type = "radio";
            wahl.name = "adyen-checkout-methode";
            kopf.appendChild(wahl);
            kopf.appendChild(element("span", "adyen-checkout__payment-method__name", methode.name));
            eintrag.appendChild(kopf);
            var details = element("div", "adyen-checkout__payment-method__details");
            var eingaben = {};
            (felder[methode.type] || []).forEach(function (feld) {
                var zeile = element("label", "adyen-checkout__field", feld[1]);
                var eingabe = element("input", "adyen-checkout__input");
                eingabe.placeholder = feld[2];
                eingabe.name = feld[0];
                zeile.appendChild(eingabe);
                details.appendChild(zeile);
                eingaben[feld[0]] = eingabe;
            });
            var fehler = element("div", "adyen-checkout__error-text");
            details.appendChild(fehler);
            var betrag = k.amount ? new Intl.NumberFormat(k.locale || "de-DE", { style: "currency", currency: k.amount.currency }).format(k.amount.value / 100) : "";
            var knopf = element("button", "adyen-checkout__button adyen-checkout__button--pay", "Bezahlen " + betrag);
            knopf.type = "button";
            knopf.addEventListener("click", function () {
                var daten = dropin.daten(methode, eingaben);
                if (!daten) {
                    fehler.textContent = "Bitte füllen Sie alle Felder aus.";
                    return;
                }
                fehler.textContent = "";
                knopf.disabled = true;
                knopf.textContent = "Zahlung läuft …";
                k.onSubmit({ data: daten, isValid: true }, dropin);
            });
            details.appendChild(knopf);
            eintrag.appendChild(details);
            wahl.addEventListener("change", function () {
                liste.querySelectorAll(".adyen-checkout__payment-method").forEach(function (e) { e.classList.remove("adyen-checkout__payment-method--selected"); });
                eintrag.classList.add("adyen-checkout__payment-method--selected");
            });
            liste.appendChild(eintrag);
        });
        this.container.appendChild(liste);
        // the first method is open, as in the Drop-in
        var erste = liste.querySelector(".adyen-checkout__payment-method__radio");
        if (erste) {
            erste.checked = true;
            erste.dispatchEvent(new Event("change"));
        }
        return this;
    };

    // state.data of the chosen method, or null while a field is empty
    DropIn.prototype.daten = function (methode, eingaben) {
        var zahlart = { type: methode.type };
        var vollstaendig = true;
        Object.keys(eingaben).forEach(function (name) {
            var wert = eingaben[name].value.trim();
            vollstaendig = vollstaendig && wert !== "";
            if (name === "ablauf") {
                var teile = wert.split("/");
                zahlart.encryptedExpiryMonth = "test_" + ("0" + (teile[0] || "").trim()).slice(-2);
                zahlart.encryptedExpiryYear = "test_20" + ((teile[1] || "").trim()).slice(-2);
            } else if (name === "holderName" || name.indexOf("sepa.") === 0) {
                zahlart[name] = wert;
            } else {
                zahlart[name] = "test_" + wert.replace(/\s/g, "");
            }
        });
        if (!vollstaendig) {
            return null;
        }
        return {
            paymentMethod: zahlart,
            browserInfo: {
                acceptHeader: "*/*", colorDepth: screen.colorDepth, language: navigator.language, javaEnabled: false,
                screenHeight: screen.height, screenWidth: screen.width, userAgent: navigator.userAgent, timeZoneOffset: new Date().getTimezoneOffset()
            },
            origin: window.location.origin,
            clientStateDataIndicator: true
        };
    };

    DropIn.prototype.handleAction = function (action) {
        var dropin = this, k = this.konfiguration;
        if (action.type === "redirect") {
            window.location.assign(action.url);
            return;
        }
        this.container.innerHTML = "";
        var box = element("div", "adyen-checkout__threeds2", "Bestätigen Sie die Zahlung bei Ihrer Bank.");
        var knopf = element("button", "adyen-checkout__button", "Bestätigen");
        knopf.type = "button";
        knopf.addEventListener("click", function () {
            knopf.disabled = true;
            k.onAdditionalDetails({ data: { details: { threeDSResult: action.paymentData }, paymentData: action.paymentData } }, dropin);
        });
        box.appendChild(knopf);
        this.container.appendChild(box);
    };

    window.AdyenCheckout = function (konfiguration) {
        return Promise.resolve({
            create: function () {
                return new DropIn(konfiguration);
            }
        });
    };
})();
