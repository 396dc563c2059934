// Browser side of the booking engine: the functions that Services/JSHelper.cs calls through
// JS interop as Helper.<name>, plus the collapse toggling that the markup's data-toggle
// attributes expect. Tracking functions only add the tracker's script tag for the given id.
(function () {
    "use strict";

    // Adds a script tag once per id; later calls with the same id do nothing.
    function addScript(id, src, attributes) {
        if (document.getElementById(id)) {
            return document.getElementById(id);
        }
        var script = document.createElement("script");
        script.id = id;
        script.async = true;
        script.src = src;
        if (attributes) {
            Object.keys(attributes).forEach(function (name) { script.setAttribute(name, attributes[name]); });
        }
        document.head.appendChild(script);
        return script;
    }

    function loadScript(id, src) {
        return new Promise(function (resolve, reject) {
            var script = addScript(id, src);
            if (script.dataset.loaded === "true") {
                resolve();
                return;
            }
            script.addEventListener("load", function () { script.dataset.loaded = "true"; resolve(); });
            script.addEventListener("error", reject);
        });
    }

    function postJson(url, body) {
        return fetch(url, { method: "POST", headers: { "Content-Type": "application/json" }, body: JSON.stringify(body) })
            .then(function (response) { return response.json(); });
    }

    function parseDate(text) {
        var teile = (text || "").split(".");
        if (teile.length !== 3) {
            return null;
        }
        var datum = new Date(Number(teile[2]), Number(teile[1]) - 1, Number(teile[0]));
        return isNaN(datum.getTime()) ? null : datum;
    }

    // d.M.yyyy, the form of the blocked-day lists; the inputs show dd.MM.yyyy.
    function kurz(datum) {
        return datum.getDate() + "." + (datum.getMonth() + 1) + "." + datum.getFullYear();
    }

    function lang(datum) {
        return ("0" + datum.getDate()).slice(-2) + "." + ("0" + (datum.getMonth() + 1)).slice(-2) + "." + datum.getFullYear();
    }

    var sprachen = { de: "de-DE", en: "en-GB", da: "da-DK", fr: "fr-FR", it: "it-IT", nl: "nl-NL", pl: "pl-PL", es: "es-ES" };
    var adyenCheckout = null;
    var datatrans = { fields: null, transactionId: null };

    window.Helper = {
        // Language of the browser as a culture name (de-DE); German when the browser gives none.
        getCulture: function () {
            var sprache = (navigator.languages && navigator.languages[0]) || navigator.language || "de-DE";
            if (sprache.indexOf("-") < 0) {
                sprache = sprachen[sprache.toLowerCase()] || "de-DE";
            }
            return sprache;
        },

        // The Drop-in comes from the address the server's setting AdyenDropInUrl gives
        // (/api/Adyen/DropIn), else from Adyen's hosts.
        AddScriptAdyen: function (test) {
            return fetch("/api/Adyen/DropIn").then(function (response) { return response.text(); }).then(function (host) {
                host = host || (test ? "https://checkoutshopper-test.adyen.com" : "https://checkoutshopper-live.adyen.com");
                if (!document.getElementById("adyen-css")) {
                    var link = document.createElement("link");
                    link.id = "adyen-css";
                    link.rel = "stylesheet";
                    link.href = host + "/checkoutshopper/sdk/5.53.2/adyen.css";
                    document.head.appendChild(link);
                }
                return loadScript("adyen-script", host + "/checkoutshopper/sdk/5.53.2/adyen.js");
            });
        },

        // Mounts Adyen's Drop-in into #component-container. Payments and their details go to the
        // server (/api/Adyen/Payments and /api/Adyen/PaymentDetails); a finished payment returns
        // to the booking engine's payment route, which reads the reservation.
        InitializeAdyen: function (test, paymentMethodsResponse, resNr, hotelId, language, amount, currency) {
            var pfad = encodeURIComponent(resNr) + "/" + encodeURIComponent(hotelId) + "/" + encodeURIComponent(language);
            var rueckkehr = "/ibe/" + encodeURIComponent(hotelId) + "/" + encodeURIComponent(language) + "/" + encodeURIComponent(resNr) + "/true";
            function weiter(antwort, dropin) {
                if (antwort && antwort.action) {
                    dropin.handleAction(antwort.action);
                } else {
                    window.location.href = rueckkehr + (antwort && antwort.paymentMethod ? "/" + encodeURIComponent(antwort.paymentMethod) : "");
                }
            }
            return Helper.AddScriptAdyen(test).then(function () {
                if (typeof window.AdyenCheckout !== "function") {
                    return;
                }
                return Promise.resolve(window.AdyenCheckout({
                    environment: test ? "test" : "live",
                    locale: language,
                    paymentMethodsResponse: JSON.parse(paymentMethodsResponse),
                    amount: { value: Number(amount), currency: currency },
                    onSubmit: function (state, dropin) {
                        postJson("/api/Adyen/Payments/" + pfad, state.data).then(function (antwort) { weiter(antwort, dropin); });
                    },
                    onAdditionalDetails: function (state, dropin) {
                        postJson("/api/Adyen/PaymentDetails/" + pfad, state.data).then(function (antwort) { weiter(antwort, dropin); });
                    }
                })).then(function (checkout) {
                    adyenCheckout = checkout;
                    checkout.create("dropin").mount("#component-container");
                });
            }).catch(function () { });
        },

        scrollToElement: function (elementId) {
            var element = document.getElementById(elementId);
            if (element) {
                element.scrollIntoView({ behavior: "smooth", block: "start" });
            }
        },

        // Datatrans Secure Fields for card number and CVV in #card-number-placeholder and
        // #cvv-placeholder, when Datatrans' script is on the page.
        InitializeDatatrans: function (placeholderCardNo, placeholderCvv, fontColor, fontColorPlaceholder) {
            if (typeof window.SecureFields !== "function") {
                return;
            }
            var stil = "color: " + fontColor + ";";
            datatrans.fields = new window.SecureFields();
            datatrans.fields.init({
                cardNumber: { placeholderElementId: "card-number-placeholder", placeholder: placeholderCardNo, inputType: "tel" },
                cvv: { placeholderElementId: "cvv-placeholder", placeholder: placeholderCvv, inputType: "tel" }
            }, { styles: { cardNumber: stil, cvv: stil, "*::placeholder": "color: " + fontColorPlaceholder + ";" } });
            datatrans.fields.on("success", function (data) {
                if (data.transactionId) {
                    datatrans.transactionId = data.transactionId;
                }
            });
        },

        CheckDatatrans: function () {
            if (datatrans.fields) {
                datatrans.fields.submit();
            }
        },

        GetTransactionId: function () {
            return datatrans.transactionId;
        },

        CheckElementIsInViewpoint: function (elementId) {
            var element = document.getElementById(elementId);
            if (!element) {
                return false;
            }
            var rect = element.getBoundingClientRect();
            return rect.top < (window.innerHeight || document.documentElement.clientHeight) && rect.bottom > 0;
        },

        // The close button shows only in a frame: the hosting page closes the booking engine.
        closeIbe: function () {
            if (window.parent && window.parent !== window) {
                window.parent.postMessage({ type: "closeIbe" }, "*");
            } else {
                window.close();
            }
        },

        // A quick check embedded in the hotel's page hands the guest's choice to that page.
        sendQuickCheckData: function (anreise, abreise, erwachsene, kinder, kind1, kind2, kind3, kind4, kind5, kind6, kind7, kind8, kind9, kind10, buchungscode) {
            var daten = {
                type: "quickCheck", anreise: anreise, abreise: abreise, erwachsene: erwachsene, kinder: kinder,
                alter: [kind1, kind2, kind3, kind4, kind5, kind6, kind7, kind8, kind9, kind10], buchungscode: buchungscode
            };
            (window.parent && window.parent !== window ? window.parent : window).postMessage(daten, "*");
        },

        CheckIframe: function () {
            try {
                return window.self !== window.top;
            } catch (e) {
                return true;
            }
        },

        AddTrackingScriptEtracker: function (etrackerId) {
            addScript("_etLoader", "https://code.etracker.com/code/e.js", { "data-block-cookies": "true", "data-secure-code": etrackerId, charset: "UTF-8" });
        },
        AddTrackingCodeEtracker: function (level, pageTitle) { },
        AddTrackingCodeEtrackerConfirmation: function (hotelId, amount, arrangement, resNr) { },

        AddTrackingScriptGoogleTagManager: function (googleId) {
            addScript("gtm-" + googleId, "https://www.googletagmanager.com/gtm.js?id=" + encodeURIComponent(googleId));
        },
        AddTrackingCodeGoogleTagManager: function (googleId) {
            Helper.AddTrackingScriptGoogleTagManager(googleId);
        },
        AddTrackingCodeGoogleTagManagerConfirmation: function (googleId, resNr, amount, currency, arrival, departure, numberOfRooms, numberOfNights) {
            Helper.AddTrackingScriptGoogleTagManager(googleId);
        },

        AddTrackingScriptGoogleAnalytics: function (googleId) {
            addScript("ga-" + googleId, "https://www.googletagmanager.com/gtag/js?id=" + encodeURIComponent(googleId));
        },
        AddTrackingCodeGoogleAnalytics: function (googleId, pageTitle) {
            Helper.AddTrackingScriptGoogleAnalytics(googleId);
        },
        AddTrackingCodeGoogleAnalyticsConfirmation: function (googleId, amount, currency) {
            Helper.AddTrackingScriptGoogleAnalytics(googleId);
        },
        AddTrackingCodeGoogleConversionTracker: function (googleId, googleLabel, amount, currency) {
            Helper.AddTrackingScriptGoogleAnalytics(googleId);
        },

        // Date pickers for the quick check's inputs #Anreise and #Abreise (dd.MM.yyyy). Days
        // before the given first day are closed; arrival is closed on the days in anreise and
        // noAvail, departure on those in abreise and noAvailNext (all d.M.yyyy). A picked
        // arrival moves the departure to arrival + nights when it no longer lies after it.
        addDatePickerScript: function (day, month, year, nights, anreise, abreise, noAvail, noAvailNext, tooltip, tooltipAnreise, tooltipAbreise) {
            var erster = new Date(year, month - 1, day);
            var regeln = {
                Anreise: { gesperrt: anreise || [], belegt: noAvail || [], text: tooltipAnreise },
                Abreise: { gesperrt: abreise || [], belegt: noAvailNext || [], text: tooltipAbreise }
            };
            Object.keys(regeln).forEach(function (id) {
                var input = document.getElementById(id);
                if (!input || input.dataset.datePicker === "true") {
                    return;
                }
                input.dataset.datePicker = "true";
                input.addEventListener("focus", function () { oeffnen(input, regeln[id], id); });
            });

            function setzen(input, datum) {
                input.value = lang(datum);
                input.dispatchEvent(new Event("change", { bubbles: true }));
            }

            function oeffnen(input, regel, id) {
                schliessen();
                // An empty field, or one still holding DateTime's default (01.01.0001), opens at the first day.
                var gewaehlt = parseDate(input.value);
                gewaehlt = gewaehlt !== null && gewaehlt >= erster ? gewaehlt : erster;
                var monat = new Date(gewaehlt.getFullYear(), gewaehlt.getMonth(), 1);
                var popup = document.createElement("div");
                popup.className = "datepicker-popup";
                popup.id = "datepicker-popup";
                input.parentNode.appendChild(popup);
                zeichnen();

                function zeichnen() {
                    popup.innerHTML = "";
                    var kopf = document.createElement("div");
                    kopf.className = "datepicker-header";
                    var zurueck = document.createElement("span");
                    zurueck.className = "oi oi-chevron-left";
                    zurueck.addEventListener("mousedown", function (e) { e.preventDefault(); monat.setMonth(monat.getMonth() - 1); zeichnen(); });
                    var vor = document.createElement("span");
                    vor.className = "oi oi-chevron-right";
                    vor.addEventListener("mousedown", function (e) { e.preventDefault(); monat.setMonth(monat.getMonth() + 1); zeichnen(); });
                    var titel = document.createElement("label");
                    titel.textContent = monat.toLocaleDateString("de-DE", { month: "long", year: "numeric" });
                    kopf.appendChild(zurueck); kopf.appendChild(titel); kopf.appendChild(vor);
                    popup.appendChild(kopf);
                    var raster = document.createElement("div");
                    raster.className = "datepicker-days";
                    var leer = (monat.getDay() + 6) % 7;
                    for (var l = 0; l < leer; l++) {
                        raster.appendChild(document.createElement("span"));
                    }
                    var tage = new Date(monat.getFullYear(), monat.getMonth() + 1, 0).getDate();
                    for (var t = 1; t <= tage; t++) {
                        var datum = new Date(monat.getFullYear(), monat.getMonth(), t);
                        var zelle = document.createElement("span");
                        zelle.textContent = t;
                        var belegt = regel.belegt.indexOf(kurz(datum)) >= 0;
                        var gesperrt = datum < erster || belegt || regel.gesperrt.indexOf(kurz(datum)) >= 0;
                        if (id === "Abreise") {
                            var anreiseDatum = parseDate((document.getElementById("Anreise") || {}).value);
                            gesperrt = gesperrt || (anreiseDatum !== null && datum <= anreiseDatum);
                        }
                        if (gesperrt) {
                            zelle.className = "date-disabled";
                            zelle.title = belegt ? tooltip : regel.text;
                        } else {
                            zelle.className = "date";
                            zelle.addEventListener("mousedown", (function (d) {
                                return function (e) {
                                    e.preventDefault();
                                    setzen(input, d);
                                    var abreise = document.getElementById("Abreise");
                                    if (id === "Anreise" && abreise) {
                                        var bisher = parseDate(abreise.value);
                                        if (bisher === null || bisher <= d) {
                                            var neu = new Date(d.getTime());
                                            neu.setDate(neu.getDate() + Math.max(1, nights || 1));
                                            setzen(abreise, neu);
                                        }
                                    }
                                    schliessen();
                                    input.blur();
                                };
                            })(datum));
                        }
                        raster.appendChild(zelle);
                    }
                    popup.appendChild(raster);
                }
                input.addEventListener("blur", schliessen, { once: true });
            }

            function schliessen() {
                var offen = document.getElementById("datepicker-popup");
                if (offen) {
                    offen.parentNode.removeChild(offen);
                }
            }
        },

        // Browser facts for the reservation, as JSON text (BrowserData in the business layer).
        GetBrowserData: function () {
            var agent = navigator.userAgent;
            var name = "Unbekannt", version = "";
            var muster = [["Edge", /Edg\/([\d.]+)/], ["Opera", /OPR\/([\d.]+)/], ["Firefox", /Firefox\/([\d.]+)/], ["Chrome", /Chrome\/([\d.]+)/], ["Safari", /Version\/([\d.]+).*Safari/]];
            for (var i = 0; i < muster.length; i++) {
                var treffer = agent.match(muster[i][1]);
                if (treffer) {
                    name = muster[i][0];
                    version = treffer[1];
                    break;
                }
            }
            return JSON.stringify({
                Browser: name + " " + version,
                BrowserName: name,
                BrowserVersion: version,
                BrowserLanguage: navigator.language,
                Platform: navigator.platform,
                UserAgent: agent,
                Height: String(window.screen.height),
                Width: String(window.screen.width)
            });
        }
    };

    // Bootstrap-style collapse for the markup's data-toggle="collapse" buttons: the target opens
    // or closes, and an open sibling within data-parent closes.
    document.addEventListener("click", function (e) {
        var knopf = e.target.closest ? e.target.closest("[data-toggle='collapse']") : null;
        if (!knopf) {
            return;
        }
        var ziel = document.querySelector(knopf.getAttribute("data-target"));
        if (!ziel) {
            return;
        }
        var offen = !ziel.classList.contains("show");
        var eltern = ziel.getAttribute("data-parent") ? document.querySelector(ziel.getAttribute("data-parent")) : null;
        if (eltern && offen) {
            eltern.querySelectorAll(".collapse.show").forEach(function (anderes) { anderes.classList.remove("show"); });
        }
        ziel.classList.toggle("show", offen);
        knopf.classList.toggle("collapsed", !offen);
        knopf.setAttribute("aria-expanded", offen ? "true" : "false");
    });
    // Bootstrap-style carousel for the room pictures: data-slide="prev|next" on a link to the
    // carousel, data-slide-to="n" on its indicators.
    document.addEventListener("click", function (e) {
        var knopf = e.target.closest ? e.target.closest("[data-slide], [data-slide-to]") : null;
        if (!knopf) {
            return;
        }
        e.preventDefault();
        var karussell = document.querySelector(knopf.getAttribute("href") || knopf.getAttribute("data-target"));
        if (!karussell) {
            return;
        }
        var bilder = karussell.querySelectorAll(".carousel-item");
        var punkte = karussell.querySelectorAll(".carousel-indicators li");
        if (bilder.length === 0) {
            return;
        }
        var aktuell = Array.prototype.findIndex.call(bilder, function (b) { return b.classList.contains("active"); });
        var neu = knopf.hasAttribute("data-slide-to") ? Number(knopf.getAttribute("data-slide-to"))
            : (aktuell + (knopf.getAttribute("data-slide") === "prev" ? -1 : 1) + bilder.length) % bilder.length;
        bilder.forEach(function (b, i) { b.classList.toggle("active", i === neu); });
        punkte.forEach(function (p, i) { p.classList.toggle("active", i === neu); });
    });
})();
